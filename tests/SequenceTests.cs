/*
 * Checks the level's scripted sequence by giving input through Run, advancing frames with
 * Host.Step and reading the event text collected in Log. Place fills the three slots and records
 * m_start just before the last release, so each elapsed time counts from the frame that starts the
 * sequence. Until, At and To all step frames and measure time against that shared m_start, so they
 * only make sense after Place. Every test first calls Start(1), then checks timings, transforms,
 * audio state and the order of logged events.
 */
using System;
using UnityEngine;
using Xunit;

public class SequenceTests : GameTest {
	/// <summary>
	/// Time.time taken by Place. Until reads it, so it is stale or zero until Place runs.
	/// </summary>
	float m_start;

	// Places the last piece, which starts the sequence.
	void Place() {
		Run("touch Piece1", "drag Slot1", "release", "touch Piece2", "drag Slot2", "release", "touch Piece3", "drag Slot3");
		// Taken before the release rather than after it, so the release frame falls inside the
		// measured time.
		m_start = Time.time;
		Run("release");
	}

	// Steps until done holds; gives the time since the sequence started.
	float Until(Func<bool> done) {
		// The 1500-step cap ends a wait whose condition never comes true. The elapsed time is
		// still returned, so a missed event fails an assertion instead of hanging.
		for(int i = 0; i < 1500 && !done(); ++i) Host.Step();
		return Time.time - m_start;
	}

	float At(string text) { return Until(() => Log.Contains(text)); }

	/// <summary>
	/// The 0.001 slack covers float rounding: To(0.9f) stops at the first step whose elapsed time
	/// reaches 0.899 or more.
	/// </summary>
	void To(float time) { Until(() => Time.time - m_start > time - 0.001f); }

	[Fact]
	public void PlacingTheLastPiecePlaysTheSequenceThenLoadsTheMenu() {
		Start(1);
		Place();
		Transform car = Object("Car").transform, tire = Object("Tire1").transform, cam = Object("MainCamera").transform, holder = Object("CameraHolder").transform;
		AudioSource music = Find<AudioSource>("BackgroundMusic");
		Quaternion tires = tire.localRotation;
		At("sound: carDoor");
		Assert.NotEqual(tires, tire.localRotation);
		Assert.Equal(10.64, holder.position.y, 0.02);
		// Yaw in degrees from the forward vector's x and z. For example, forward (0.342, 0, 0.940)
		// gives atan2 ≈ 0.349 rad ≈ 20°.
		Assert.Equal(20, Math.Atan2(holder.forward.x, holder.forward.z) * 180 / Math.PI, 0.5);
		tires = tire.localRotation;
		float view = cam.position.x;
		Until(() => !music.isPlaying);
		Assert.Equal(tires, tire.localRotation);
		Assert.Equal(22, car.position.x, 3);
		Assert.Equal(-1, car.forward.z, 3);
		Assert.InRange(cam.position.x - view, 1.2f, 1.9f);
		Assert.Equal(0, music.volume, 2);
		// One more step is needed because the level load shows up in Log a frame after the music
		// stops.
		Host.Step();
		int at = -1;
		// Each search starts just past the previous match, so the texts must appear in this order.
		// The text is passed as the failure message.
		foreach(string text in new[] { "backgroundMusic (looping)", "carEngine", "Car plays Bounce", "Car stops Bounce", "carDoor", "level 0 loaded" })
			Assert.True((at = Log.IndexOf(text, at + 1)) >= 0, text);
	}

	[Fact]
	public void TouchingAnActorPlaysItsSoundOnlyInItsSequenceAndNotOverItself() {
		Start(1);
		// Before Place the touch must log no horn.
		Run("touch CarTrigger", "release");
		Assert.DoesNotContain("carHorn", Log);
		Place();
		// The touch 0.5 s later, while the horn is still playing, must not start it again.
		Run("touch CarTrigger", "release", "wait 0.5", "touch CarTrigger", "release");
		Assert.Equal(1, Count("sound: carHorn"));
		Run("wait 1", "touch CarTrigger", "release");
		Assert.Equal(2, Count("sound: carHorn"));
	}

	[Fact]
	public void ThePrimaryMakesACrossingCarHonkAndCarsOnOnePathKeepTheSlowerSpeed() {
		Start(1);
		CarCollisionHandler car = Find<CarCollisionHandler>("CarTrigger");
		Collider crossing = Find<Collider>("CrossingCarTrigger");
		// This crossing comes before the sequence, so it adds no honk; the count of 1 below
		// depends on that.
		car.OnTriggerEnter(crossing);
		Place();
		Assert.InRange(At("sound: carHonk"), 3, 4);
		car.OnTriggerEnter(crossing);
		Run("wait 2");
		Assert.Equal(1, Count("sound: carHonk"));
		Assert.Equal(3f, Find<SplinePathFollower>("Car").GetSpeed());
		Assert.Equal(3f, Find<SplinePathFollower>("SlowCar").GetSpeed());
	}

	[Fact]
	public void StartSequenceTestStartsEveryActorAfterAFifthOfASecond() {
		Start(1);
		GameControl gameControl = Find<GameControl>("GameControl");
		gameControl.StartCoroutine(gameControl.StartSequenceTest());
		Run("wait 0.18");
		// The two waits bracket the 0.2 s start: nothing is playing at 0.18 s and every actor is
		// playing at 0.20 s.
		Assert.DoesNotContain(gameControl.m_actors, actor => actor.IsSequencePlaying());
		Run("wait 0.02");
		Assert.All(gameControl.m_actors, actor => Assert.True(actor.IsSequencePlaying()));
	}

	[Fact]
	public void TheCameraFollowsThePrimaryAndLooksAtItsCenterOrItsColliders() {
		Start(1);
		Transform car = Object("Car").transform, cam = Object("MainCamera").transform;
		Vector3 look = car.position + Find<CharacterController>("Car").center;
		Assert.True(Vector3.Distance(look, Object("CameraLookTarget").transform.position) < 1e-4f);
		Place();
		Vector3 offset = cam.position - car.position;
		To(0.9f);
		Vector3 last = car.position;
		// The step moves the car, so the offset is measured against its position before that step.
		Host.Step();
		Assert.True(Vector3.Distance(offset, cam.position - last) < 1e-3f);
		Find<CameraController>("MainCamera").SetTargetTransform(Object("Figure").transform);
		Transform[] figure = Object("Figure").GetComponentsInChildren<Transform>();
		Assert.Equal(new Vector3(10, 1, 10), figure[figure.Length - 1].position);
	}

	[Fact]
	public void TheWaterSwingsAndAnimationSpeedSetsTheClipsSpeed() {
		Start(1);
		Material water = Find<MeshRenderer>("Water").material;
		// Starting min at 1 and max at 0 lets the first sample replace both. min tracks the x
		// offset and max tracks the y offset.
		float min = 1, max = 0;
		for(int i = 0; i < 500; ++i, Host.Step()) {
			min = Math.Min(min, water.mainTextureOffset.x);
			max = Math.Max(max, water.mainTextureOffset.y);
		}
		Assert.Equal(0, min, 3);
		Assert.Equal(0.05, max, 3);
		Assert.Equal(0.5f, Find<Animation>("Figure")["Idle"].speed);
	}

	// The example lists the primary's actions out of trigger-time order.
	[Fact]
	public void ActionsStartAtTheirTriggerTimesHoweverTheyWereListed() {
		Start(1);
		Place();
		Transform holder = Object("CameraHolder").transform;
		Vector3 start = holder.position;
		Assert.Contains("backgroundMusic (looping)", Log);
		Assert.Equal(0.5, At("carEngine"), 0.03);
		Assert.Equal(3, Find<SplinePathFollower>("Car").GetSpeed(), 0.2);
		Assert.Equal(1, At("Car plays Bounce"), 0.03);
		Assert.NotEqual(start, holder.position);
		Assert.Equal(3, At("Car stops Bounce"), 0.03);
	}

	[Fact]
	public void PathFinishedActionsStartAtTheirTimesAfterThePathEnds() {
		Start(1);
		Place();
		Transform car = Object("Car").transform;
		AudioSource music = Find<AudioSource>("BackgroundMusic");
		float end = At("sound: carDoor");
		Assert.Equal(20, car.position.x, 3);
		// The car's heading is checked about 1 s and 2 s after it reaches the path end.
		To(end + 0.98f);
		Assert.Equal(1, car.forward.x, 3);
		Assert.True(music.loop);
		To(end + 2.04f);
		Assert.Equal(-1, car.forward.z, 3);
		Assert.False(music.loop);
	}

	[Fact]
	public void TheSequenceEndsOnlyOnceTheMusicHasStopped() {
		Start(1);
		Place();
		AudioSource music = Find<AudioSource>("BackgroundMusic");
		To(At("sound: carDoor") + 2.1f);
		Assert.True(music.isPlaying);
		Until(() => !music.isPlaying);
		Assert.DoesNotContain("level 0 loaded", Log);
		Host.Step();
		Assert.Contains("level 0 loaded", Log);
	}

	[Fact]
	public void OnlyThePrimaryActorMovesTheCamera() {
		Start(1);
		Transform holder = Object("CameraHolder").transform;
		Vector3 start = holder.position;
		ActorAction move = new ActorAction { m_actionType = ActorActionType.MoveCamera, m_actionDuration = 1, m_cameraZoomDistance = 5 };
		foreach(string name in new[] { "CrossingCar", "Figure", "Car" }) {
			// Car is listed last, so the holder must stay unmoved after the other actors run the
			// same action.
			Assert.Equal(start, holder.position);
			ActorController actor = Find<ActorController>(name);
			actor.StartCoroutine(actor.RunAction(move));
			Run("wait 1.1");
		}
		// Only Car's run moves the holder, by its zoom distance of 5.
		Assert.Equal(5, Vector3.Distance(start, holder.position), 0.2);
	}
}
