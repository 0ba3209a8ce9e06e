/*
 * Layers music across three child objects, Track1 to Track3, each with its own AudioSource.
 * StartCharMusic loads a creature's three clips and starts all three in sync with only track 0
 * audible. FadeOver crossfades from one track to another one step per call. FixedUpdate repeats
 * that step while doneFading is false. playingTrack is the track being faded from or heard, and
 * currTrack is the target. StartPlayLoop and UpdateTrack instead play a single track alone at full
 * volume.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MusicController : MonoBehaviour
{
	public AudioClip[] defendTracks;
	public AudioClip[] ribbonTracks;
	public AudioClip[] caveTracks;
	public int currTrack;
	public float fadeAmt;
	public bool doneFading;
	private int playingTrack;
	private UnityScript.Lang.Array musicTracks;
	private GameObject track1;
	private GameObject track2;
	private GameObject track3;
	public float maxVolume;
	private object music;
	private object control;
	private object goals;

	public MusicController()
	{
	}

	public virtual void Start()
	{
		control = GameObject.Find("GameController");
		goals = UnityRuntimeServices.Invoke(control, "GetComponent", new object[] {"GoalFlags"}, typeof(MonoBehaviour));
		track1 = transform.FindChild("Track1").gameObject;
		track2 = transform.FindChild("Track2").gameObject;
		track3 = transform.FindChild("Track3").gameObject;
		// Fixed at three slots, matching the hard-coded loops of 3 below.
		musicTracks = new UnityScript.Lang.Array(3);
		musicTracks[0] = track1;
		musicTracks[1] = track2;
		musicTracks[2] = track3;
		currTrack = 0;
		doneFading = true;
		// Plays whatever clip Track1's source already holds, since no character clips are loaded
		// yet.
		StartPlayLoop(0);
	}

	public virtual void FixedUpdate()
	{
		if (!doneFading)
		{
			// Steps at the fixed physics rate: with maxVolume 1 and fadeAmt 0.05, a crossfade
			// takes 20 steps.
			FadeOver(playingTrack, currTrack);
		}
	}

	public virtual void StartPlayLoop(int i)
	{
		object aud = UnityRuntimeServices.Invoke(musicTracks[i], "GetComponent", new object[] {"AudioSource"}, typeof(MonoBehaviour));
		RuntimeServices.SetProperty(aud, "volume", maxVolume);
		RuntimeServices.SetProperty(aud, "loop", true);
		UnityRuntimeServices.Invoke(aud, "Play", new object[0], typeof(MonoBehaviour)); //Assumes there are at least 3 tracks
		playingTrack = i;
		currTrack = i;
	}

	public virtual void StartPlayAll(int chosen)
	{
		int i;
		for (i = 0; i < 3; i++)
		{ //Play all 3 tracks
			int one = 0;
			object once = musicTracks[i];
			object once2 = UnityRuntimeServices.GetProperty(once, "audio");
			// All tracks start at volume 0 together so they stay in sync; only the chosen one is
			// then raised. The propagate call writes the changed value back through the "audio"
			// member.
			RuntimeServices.SetProperty(once2, "volume", one);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
				new UnityRuntimeServices.MemberValueTypeChange(once, "audio", once2)});
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(musicTracks[i], "audio"), "Play", new object[0], typeof(MonoBehaviour));
		}
		float two = maxVolume;
		object twice = musicTracks[chosen];
		object twice2 = UnityRuntimeServices.GetProperty(twice, "audio");
		RuntimeServices.SetProperty(twice2, "volume", two);
		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
			new UnityRuntimeServices.MemberValueTypeChange(twice, "audio", twice2)});
		playingTrack = chosen;
		currTrack = chosen;
	}

	public virtual void StopPlay()
	{
		int i;
		for (i = 0; i < 3; i++)
		{ //Stop all 3 tracks
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(musicTracks[i], "audio"), "Stop", new object[0], typeof(MonoBehaviour));
		}
	}
	
	/// <summary>
	/// Lowers the current track by one fadeAmt step per call and clamps at 0; it reports doneFading
	/// true only on a call that finds the volume already 0.
	/// </summary>
	public virtual void FadeOut()
	{
		object cur = UnityRuntimeServices.GetProperty(musicTracks[currTrack], "audio");
		
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(cur, "volume"), 0))
		{
			RuntimeServices.SetProperty(cur, "volume", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(cur, "volume"), fadeAmt));
			
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(cur, "volume"), 0)))
			{
				RuntimeServices.SetProperty(cur, "volume", 0);
			}
			
			doneFading = false;
		}
		else
		{
			doneFading = true;
		}
	}

	public virtual void FadeInto(int to)
	{
		FadeOver(playingTrack, to);
	}

	/// <summary>
	/// Example: cur 0.3 and next 0.7 with fadeAmt 0.1 become 0.2 and 0.8. When a call finds cur at
	/// exactly 0, it makes to the playing track and ends the fade. It always returns false.
	/// </summary>
	public virtual bool FadeOver(int from, int to)
	{
		object cur = UnityRuntimeServices.GetProperty(musicTracks[from], "audio");
		object next = UnityRuntimeServices.GetProperty(musicTracks[to], "audio");
		// Stored so that FixedUpdate keeps stepping the same pair of tracks on later steps.
		playingTrack = from;
		currTrack = to;
		
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(cur, "volume"), 0))
		{
			RuntimeServices.SetProperty(cur, "volume", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(cur, "volume"), fadeAmt));
			RuntimeServices.SetProperty(next, "volume", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(next, "volume"), fadeAmt));
			
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(cur, "volume"), 0)))
			{
				RuntimeServices.SetProperty(cur, "volume", 0);
			}
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(next, "volume"), maxVolume)))
			{
				RuntimeServices.SetProperty(next, "volume", maxVolume);
			}
			
			doneFading = false;
		}
		else
		{
			playingTrack = to;
			doneFading = true;
		}
		return false;
	}

	public virtual void StartCharMusic(int character)
	{
		StopPlay();
		object temp = null;
		// Creature 0 is defensive, 1 ribbon and 2 cave, as in GoalFlags. Any other number logs and
		// returns with all tracks already stopped.
		if (character == 0)
		{
			temp = defendTracks;
		}
		else if (character == 1)
		{
			temp = ribbonTracks;
		}
		else if (character == 2)
		{
			temp = caveTracks;
		}
		else
		{
			Debug.Log("Music Track Error: No Such Character");
			return;
		}
		
		//Assign the tracks of the character to the appropriate places
		int i;
		for (i = 0; i < 3; i++)
		{
			// Each creature's track array needs at least three clips, one per layer.
			object once = RuntimeServices.GetSlice(temp, string.Empty, new object[] {i});
			object once2 = musicTracks[i];
			object once3 = UnityRuntimeServices.GetProperty(once2, "audio");
			RuntimeServices.SetProperty(once3, "clip", once);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
				new UnityRuntimeServices.MemberValueTypeChange(once2, "audio", once3)});
		}
		
		StartPlayAll(0);
	}

	public virtual void UpdateTrack()
	{
		// Switches without a fade, playing only the target track.
		if (playingTrack != currTrack)
		{
			StopPlay();
			StartPlayLoop(currTrack);
		}
	}

	public virtual void ForceUpdate()
	{
		// Returns to track 0 alone, whatever track was selected before.
		StopPlay();
		currTrack = 0;
		StartPlayLoop(0);
	}

	public virtual void Main()
	{
	}
}
