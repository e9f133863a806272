/*
 * Starts all added jobs together and invokes its own end callback when the last one finishes.
 * busyJobList holds the jobs still running. Each job gets a callback from MakeEndCallback that
 * removes it from that list, and the set ends when the list is empty. Jobs added while busy start
 * at once and join the wait.
 */
using System;
using System.Collections.Generic;

namespace Prirerex
{
  public class JobParallel : Job, IJobSet
  {
    public JobParallel()
    {
      jobList = new List<Job>();
      busyJobList = new List<Job>();
      nowStarting = false;
    }
    public void Clear()
    {
      Skip();
      jobList.Clear();
    }

    public void Add( Job job )
    {
      if(nowBusy)
      {
        busyJobList.Add (job);
        job.endCallback = MakeEndCallback (job);
        job.Start ();
      }
      else
      {
        jobList.Add (job);
      }
    }
    List<Job> jobList;
    List<Job> busyJobList;

    bool nowStarting;
    public override void Start()
    {
      Log.Assert(!nowBusy, "すでにスタートしている");
      // With no jobs the end callback runs immediately and nowBusy stays false.
      if (jobList.Count <= 0)
      {
        Log.Warning("登録されたジョブの数が0");
        InvokeEndCallback ();
        return;
      }
      nowStarting = true;
      nowBusy = true;

      busyJobList = new List<Job> (jobList);

      List<Job> currentJobList = new List<Job> (jobList);
      jobList.Clear ();
      // Jobs may finish during their own Start; if all of them do, the set ends before Start
      // returns.
      foreach(var job in currentJobList)
      {
        job.endCallback = MakeEndCallback (job);
        job.Start ();
      }
      nowStarting = false;
    }
    public bool nowBusy
    {
      get;
      private set;
    }

    Action MakeEndCallback(Job job)
    {
      return () =>
      {
        OnEndJob (job);
      };
    }
    void OnEndJob(Job job)
    {
      Log.Assert (busyJobList.Contains (job), "Jobは管理されていない");
      busyJobList.Remove (job);
      if (busyJobList.Count <= 0)
      {
        nowBusy = false;
        InvokeEndCallback();
      }
    }

    public override void Skip()
    {
      Log.Assert(!nowStarting, "Start中にSkipしている");

      if (nowBusy == false)
      {
        return;
      }
      jobList.Clear ();

      while(busyJobList.Count > 0)
      {
        var job = busyJobList[0];
        busyJobList.RemoveAt(0);
        // Callbacks are removed before each Skip so a skipped job cannot re-enter OnEndJob; the
        // set's own end callback is not invoked.
        job.endCallback = null;
        job.Skip();
      }
      nowBusy = false;
    }

  }
}
