/*
 * Runs the first puzzle level with a device argument under which effects are logged with a ".wav
 * (sound pool)" suffix and music as "music:" lines, and with no device, where both go through
 * AudioSource. Load finds the effect and music wrappers and the AudioSource on GameControl and
 * gives the source the sparkle clip so the wrapper can be driven directly; Solve makes one missed
 * drop, then places all three pieces.
 */
using UnityEngine;
using Xunit;

public class KindleFireAudioTests : GameTest {
	const string POOL = ".wav (sound pool)";
	AudioWrapper m_sfx;
	BackgroundAudioWrapper m_music;
	AudioSource m_source;

	void Load(params string[] args) {
		Start(1, args);
		m_sfx = Find<AudioWrapper>("GameControl");
		m_music = Find<BackgroundAudioWrapper>("GameControl");
		m_source = Find<AudioSource>("GameControl");
		m_source.clip = Find<GameControl>("GameControl").m_piecePlacedSparkleClip;
	}

	void Solve() {
		Run("touch Piece1", "drag 0 0", "release");
		for(int i = 1; i <= 3; ++i) Run("touch Piece" + i, "drag Slot" + i, "release");
	}

	[Fact]
	public void PuzzleSoundsGoThroughTheSoundPool() {
		Load("--device", "Kindle Fire");
		Solve();
		Assert.Equal(4, Count("sound: piecePickedUp" + POOL));
		Assert.Equal(1, Count("sound: pieceMissed" + POOL));
		Assert.Equal(2, Count("sound: piecePlacedWood" + POOL));
		// Nine sounds in all: four pickups, one miss and two wood placements make seven, so two
		// come from other clips.
		Assert.Equal(9, Count("sound: "));
		Run("touch Figure", "release");
		Assert.Equal(1, Count("sound: figureGiggle" + POOL));
		AudioSource pressed = (AudioSource) Object("Figure").GetComponentInChildren(typeof(AudioSource));
		// The figure's own source still reads as playing 1.4 s after the press and no longer at
		// 1.6 s, so the wrapper ends it between those times.
		Run("wait 1.4");
		Assert.True(m_sfx.IsPlaying(pressed));
		Run("wait 0.2");
		Assert.False(m_sfx.IsPlaying(pressed));
		int before = Count("sound: ");
		// Seven one-shots in one frame: five are heard at once and the other two only after the
		// next step.
		for(int i = 0; i < 7; ++i) m_sfx.PlayOneShot(m_source, m_source.clip);
		Assert.Equal(before + 5, Count("sound: "));
		Host.Step();
		Assert.Equal(before + 7, Count("sound: "));
		m_sfx.Play(m_source);
		m_sfx.Stop(m_source);
		Assert.False(m_sfx.IsPlaying(m_source));
	}

	[Fact]
	public void MusicGoesThroughTheMediaPlayer() {
		Load("--device", "Kindle Fire");
		Run("pause", "resume");
		Solve();
		Run("wait 8.5");
		Assert.True(m_music.IsPlaying());
		Assert.InRange(m_music.GetPlaybackTime(), 0.4f, 0.6f);
		Run("pause");
		float position = m_music.GetPlaybackTime();
		Host.Step();
		Assert.Equal(position, m_music.GetPlaybackTime());
		Run("resume");
		Assert.Equal(2, Count("music: backgroundMusic.wav plays"));
		Run("wait 6");
		Assert.InRange(m_music.GetVolume(), 0.9f, 1.1f);
		Run("wait 1.6");
		Assert.Equal(1, Count("level 0 loaded"));
		// Nothing reached AudioSource, which would print "sound: backgroundMusic".
		Assert.Equal(0, Count("sound: backgroundMusic"));
	}

	[Fact]
	public void OtherDevicesPlayThroughAudioSource() {
		Load();
		Solve();
		Run("touch Figure", "release", "wait 16");
		Assert.Equal(4, Count("sound: piecePickedUp"));
		Assert.Equal(2, Count("sound: figureGiggle"));
		Assert.Equal(1, Count("sound: backgroundMusic (looping)"));
		Assert.Equal(1, Count("level 0 loaded"));
		Assert.Equal(0, Count("pool"));
		Assert.Equal(0, Count("music: "));
	}

	[Fact]
	public void ClipNeverLoadedPlaysNothing() {
		Load("--device", "Kindle Fire");
		// A clip the pool never loaded stays silent for both one-shot and Play, and a later pool
		// sound still plays.
		m_source.clip = new AudioClip("unknown", 1);
		m_sfx.PlayOneShot(m_source, m_source.clip);
		m_sfx.Play(m_source);
		Run("wait 1.1");
		Assert.Equal(0, Count("sound: "));
		Run("touch Piece1");
		Assert.Equal(1, Count("sound: piecePickedUp" + POOL));
	}

	[Fact]
	public void PlayingSourceStartsOnceAndOnlyNewestPlayClearsIt() {
		Load("--device", "Kindle Fire");
		// Two Plays in one frame start the clip once. After Stop and a fresh Play the source still
		// plays 0.6 s later, though the first Play began 1.1 s earlier, and it has stopped 1.1 s
		// after the fresh Play.
		m_sfx.Play(m_source);
		m_sfx.Play(m_source);
		Run("wait 0.5");
		m_sfx.Stop(m_source);
		m_sfx.Play(m_source);
		Run("wait 0.6");
		Assert.True(m_sfx.IsPlaying(m_source));
		Run("wait 0.5");
		Assert.False(m_sfx.IsPlaying(m_source));
		for(int i = 0; i < 5; ++i) m_sfx.PlayOneShot(m_source, m_source.clip);
		m_sfx.Play(m_source);
		m_sfx.Play(m_source);
		// Seven sparkles: two from the earlier Plays and five one-shots that fill this frame, so
		// the doubled Play is heard once, after the next step.
		Assert.Equal(7, Count("sound: piecePlacedSparkle" + POOL));
		Host.Step();
		Assert.Equal(8, Count("sound: piecePlacedSparkle" + POOL));
		m_sfx.Stop(m_source);
		m_source.loop = true;
		m_sfx.Play(m_source);
		Run("wait 2.5");
		Assert.True(m_sfx.IsPlaying(m_source));
		m_sfx.Stop(m_source);
		Assert.False(m_sfx.IsPlaying(m_source));
	}

	[Fact]
	public void MusicIsPlayingIsAskedOncePerFrame() {
		Load("--device", "Kindle Fire");
		Solve();
		Host.Step();
		Assert.True(m_music.IsPlaying());
		// IsPlaying keeps the answer it got this frame, so the Pause shows only after the next
		// step.
		m_music.Pause();
		Assert.True(m_music.IsPlaying());
		Host.Step();
		Assert.False(m_music.IsPlaying());
	}
}
