/*
 * Keeps a pool of AudioSource components on one child GameObject, each paired with a serial and
 * its own volume. Play reuses an idle source or adds a new one. The audible volume is the sound's
 * volume times the channel volume, and both setters keep that product current. A serial of -1
 * marks an entry as free, and lookups by serial ignore negative values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Plays sounds of one kind (SE, voice, BGM...), one AudioSource per sound, told apart by serial.
	/// </summary>
	public class SoundChannel
	{
		class Entry
		{
			public int serial;
			public AudioSource source;
			/// <summary>
			/// This is the sound's own volume before the channel factor: 0.5 with a channel volume
			/// of 0.8 gives a source volume of 0.4.
			/// </summary>
			public float volume;
		}

		GameObject channelObject;
		List<Entry> entryList;
		float mVolume;
		float mPitch;

		public SoundChannel(GameObject parent, string name)
		{
			channelObject = new GameObject(name);
			channelObject.transform.parent = parent.transform;
			entryList = new List<Entry>();
			mVolume = 1.0f;
			mPitch = 1.0f;
		}

		/// <summary>
		/// Whether two clips count as the same (same object or same name).
		/// </summary>
		public static bool SimilarAudioClip(AudioClip clip1, AudioClip clip2)
		{
			// When either clip is null, they match only if both are null.
			if(clip1 == null || clip2 == null)
				return clip1 == clip2;

			return clip1 == clip2 || clip1.name == clip2.name;
		}

		/// <summary>
		/// Volume of the whole channel (multiplied with each sound's volume).
		/// </summary>
		public float volume{
			get{
				return mVolume;
			}
			set{
				mVolume = value;
				foreach(Entry entry in entryList){
					entry.source.volume = entry.volume * mVolume;
				}
			}
		}

		public float pitch{
			get{
				return mPitch;
			}
			set{
				mPitch = value;
				foreach(Entry entry in entryList){
					entry.source.pitch = mPitch;
				}
			}
		}

		public int Play(int serial, AudioClip clip, bool loop, float delay)
		{
			Entry entry = GetFreeEntry();
			entry.serial = serial;
			// Each play resets the sound's volume to 1, so the source starts at the channel volume
			// alone.
			entry.volume = 1.0f;

			AudioSource source = entry.source;
			source.clip = clip;
			source.loop = loop;
			source.volume = mVolume;
			source.pitch = mPitch;

			if(delay > 0.0f){
				source.PlayDelayed(delay);
			}
			else{
				source.Play();
			}

			return serial;
		}

		public bool Contains(int serial)
		{
			return FindEntry(serial) != null;
		}

		public bool IsPlaying(int serial)
		{
			Entry entry = FindEntry(serial);
			return entry != null && entry.source.isPlaying;
		}

		/// <summary>
		/// Whether any sound is playing.
		/// </summary>
		public bool IsPlayingAny()
		{
			foreach(Entry entry in entryList)
			{
				// Stopped entries carry serial -1 and are skipped even if their source state lags.
				if(entry.serial >= 0 && entry.source.isPlaying)
					return true;
			}
			return false;
		}

		public bool IsPlayingAudioClip(AudioClip clip, bool strict)
		{
			foreach(Entry entry in entryList)
			{
				if(entry.serial < 0 || entry.source.isPlaying == false)
					continue;

				if(strict ? entry.source.clip == clip : SimilarAudioClip(entry.source.clip, clip))
					return true;
			}
			return false;
		}

		public void Stop(int serial)
		{
			Entry entry = FindEntry(serial);
			if(entry != null){
				StopEntry(entry);
			}
		}

		public void StopAll()
		{
			foreach(Entry entry in entryList){
				StopEntry(entry);
			}
		}

		public float GetVolume(int serial)
		{
			Entry entry = FindEntry(serial);
			return entry != null ? entry.volume : 0.0f;
		}

		public void SetVolume(int serial, float volume)
		{
			Entry entry = FindEntry(serial);
			if(entry != null){
				entry.volume = volume;
				entry.source.volume = volume * mVolume;
			}
		}

		//////////////////////////////////////////////////////////////////

		Entry FindEntry(int serial)
		{
			// Free entries hold -1, so a negative serial is never looked up and could otherwise
			// match a free entry.
			if(serial < 0)
				return null;

			return entryList.Find(_e => _e.serial == serial);
		}

		/// <summary>
		/// Reuses an idle AudioSource, or adds one.
		/// </summary>
		Entry GetFreeEntry()
		{
			foreach(Entry entry in entryList)
			{
				// An entry that finished on its own keeps its serial until it is reused, so
				// Contains can still be true while IsPlaying is false.
				if(entry.serial < 0 || entry.source.isPlaying == false){
					entry.source.Stop();
					return entry;
				}
			}

			Entry newentry = new Entry();
			// Every source sits on the same channel object, and the list only grows: entries are
			// reused, never removed.
			newentry.source = channelObject.AddComponent<AudioSource>();
			newentry.source.playOnAwake = false;
			entryList.Add(newentry);
			return newentry;
		}

		void StopEntry(Entry entry)
		{
			entry.source.Stop();
			entry.source.clip = null;
			// Setting the serial to -1 frees the entry for GetFreeEntry and hides it from
			// FindEntry.
			entry.serial = -1;
		}
	}
}
