/*
 * Plays the particle system on this GameObject together with every child system, and raises
 * onFinished when playback is over. Play restarts from an empty state and enables the component.
 * Update then adds to playTime scaled by playbackSpeed, and playback finishes once emitDuration is
 * exceeded (when it is above zero) or the root system has stopped. Stop clears all particles
 * without raising onFinished. An optional ParticleTargetting is started and stopped along with
 * play, stop, pause and resume.
 */
using UnityEngine;

using System;


namespace Prirerex
{
  public class ParticlePlayer : MonoBehaviour
  {
    public event Action<ParticlePlayer> onFinished;
    float timeStart;
    bool pauseFlg;
    void Awake()
    {
      Log.Assert(base.particleSystem != null, "パーティクルシステムが見つからない");
      particleTargetting = Util.GetComponent<ParticleTargetting>(gameObject, false );
      // Inactive children are included, and none of them plays on awake, so nothing emits until
      // Play.
      particleSystemChildren = base.GetComponentsInChildren<ParticleSystem>( includeInactive:true );
      foreach( var p in particleSystemChildren )
      {
        p.playOnAwake = false;
      }
      // Applies any playbackSpeed set before Awake, which SetPlaybackSpeed skipped while the child
      // list was still null.
      SetPlaybackSpeed(playbackSpeed);
      timeStart = 0f;
      nowPlaying = false;
      emitDuration = 0f;
      playTime = 0f;
      enabled = false;
    }
    void Start()
    {
      // A player that has not been started by its first frame is stopped, which clears its
      // particles.
      if (nowPlaying == false) {
        Stop ();
      }
    }

    void Update()
    {
      if( pauseFlg )
      {
        return;
      }
      // Example: at speed 2 and 0.016 s frames, playTime grows by 0.032 per frame, so an
      // emitDuration of 1 is reached on the 32nd frame.
      playTime += Time.deltaTime * playbackSpeed;
      // With emitDuration 0, only the root system stopping ends playback.
      if( (emitDuration > 0f && playTime >= emitDuration) || particleSystem.isPlaying==false )
      {
        Stop ();
        if( onFinished != null )
        {
          onFinished( this );
        }
      }
    }
    public float playTime{ get; private set; }
    public float playbackSpeed
    {
      get
      {
        return mPlaybackSpeed;
      }
      set
      {
        // An equal value returns early and skips the loop over every child.
        if( mPlaybackSpeed == value )
        {
          return;
        }
        mPlaybackSpeed = value;
        SetPlaybackSpeed( mPlaybackSpeed );
      }
    }
    float mPlaybackSpeed = 1f;
    public float emitDuration
    {
      get;
      set;
    }
    public float emissionRate
    {
      set
      {
        Array.ForEach( particleSystemChildren, p =>
                      {
          p.emissionRate = value;
        }
        );
      }
    }
    ParticleTargetting particleTargetting;
    public ParticleSystem[] particleSystemChildren
    {
      get;
      private set;
    }
    public void Play()
    {
      if( nowPlaying )
      {
        // Stop does not raise onFinished, so a restart is not reported as a finish.
        Stop ();
      }
      if( particleTargetting != null )
      {
        particleTargetting.StartTargetting();
      }
      enabled = true;
      pauseFlg = false;
      nowPlaying = true;
      timeStart = Time.realtimeSinceStartup;
      playTime = 0f;

      particleSystem.Stop (withChildren:true);
      particleSystem.Clear (withChildren:true);
      particleSystem.Play (withChildren:true);
    }
    public void Stop()
    {
      timeStart = Time.realtimeSinceStartup;
      enabled = false;
      pauseFlg = false;
      nowPlaying = false;
      particleSystem.Stop ( withChildren:true );
      particleSystem.Clear ( withChildren:true  );
      if( particleTargetting != null )
      {
        particleTargetting.StopTargetting();
      }
    }
    public bool nowPlaying
    {
      get;
      private set;
    }
    public void Pause()
    {
      if( nowPlaying == false )
      {
        return;
      }
      if( pauseFlg )
      {
        return;
      }
      pauseFlg = true;

      // Update returns early while paused, so playTime stops growing until Resume.
      particleSystem.Pause( withChildren: true );
      if( particleTargetting != null )
      {
        particleTargetting.StopTargetting();
      }
    }
    public void Resume()
    {
      if( nowPlaying == false )
      {
        return;
      }
      if( pauseFlg == false )
      {
        return;
      }

      pauseFlg = false;

      particleSystem.Play ( withChildren: true );

      // After the root plays with children, each other system is played again on its own,
      // non-recursively, from a fresh lookup that includes inactive ones.
      ParticleSystem[] childObjs = gameObject.GetComponentsInChildren<ParticleSystem> (true);
      foreach(ParticleSystem child in childObjs)
      {
        if(child != particleSystem)
        {
          child.Play(false);
        }
      }
      if( particleTargetting != null )
      {
        particleTargetting.StartTargetting();
      }
    }
    void SetPlaybackSpeed( float speed )
    {
      if( particleSystemChildren == null )
      {
        return;
      }
      foreach( ParticleSystem p in particleSystemChildren )
      {
        p.playbackSpeed = speed;
      }
    }
  }
}
