/*
 * Runs queued jobs one after another. NextJob removes the front job, sets its end callback to
 * OnEndJob and starts it, and OnEndJob moves on until the queue is empty. At that point this job
 * invokes its own end callback. Jobs are removed as they run, so a finished JobLinear holds no
 * jobs.
 */
using System;
using System.Collections.Generic;

namespace Prirerex
{
  public class JobLinear : Job, IJobSet
  {
    List<Job> jobList;
    Job currentJob;
    bool nowStarting;
    public JobLinear()
    {
      jobList = new List<Job>();
      currentJob = null;
      nowStarting = false;
    }
    public void Clear()
    {
      if(nowBusy)
      {
        Skip();
      }
      jobList.Clear();
    }
    public void Add( Job job )
    {
      jobList.Add (job);
    }
    public int Count()
    {
      return jobList.Count;
    }
    public void RemoveAll()
    {
      while(jobList.Count>0)
      {
        jobList.RemoveAt(0);
      }
    }
    public override void Start()
    {
      Log.Assert(!nowBusy, "すでにスタートしている");
      // nowStarting covers the chain of synchronous finishes inside NextJob, during which Skip is
      // asserted against.
      nowStarting = true;
      nowBusy = true;
      NextJob ();
      nowStarting = false;
    }
    public override void Skip()
    {
      if (nowBusy == false)
      {
        return;
      }
      Log.Assert(!nowStarting, "Start中にSkipしている");

      if (currentJob != null)
      {
        currentJob.Skip ();
        currentJob = null;
      }
      while(jobList.Count>0)
      {
        var job = jobList[0];
        jobList.RemoveAt(0);
        bool endflg = false;
        // Each pending job is started with a local callback, and one that did not finish during
        // Start is then skipped, so every pending job still runs its Start side effects.
        job.endCallback = () =>
        {
          endflg = true;
        };
        job.Start();
        if(endflg == false)
        {
          job.Skip();
        }
      }
      jobList.Clear();

      nowBusy = false;
    }
    public bool nowBusy
    {
      get;
      private set;
    }
    void NextJob()
    {
      // An empty queue, including one at Start, ends at once.
      if (jobList.Count <= 0)
      {
        nowBusy = false;
        jobList.Clear();
        InvokeEndCallback ();
        return;
      }
      currentJob = jobList [0];
      jobList.RemoveAt (0);
      currentJob.endCallback = OnEndJob;
      currentJob.Start ();
    }
    void OnEndJob()
    {
      currentJob = null;
      NextJob ();
    }

  }
}
