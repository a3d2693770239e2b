/*
 * Tests how the running character reacts to each obstacle and booster. Each test first calls
 * Running, then builds the obstacle with Add, Obj or With, which set its private fields by name.
 * It then delivers the engine callback by SendMessage, passing the character's body or feet
 * collider. Contact wraps a collider into a Collision2D for the collision callbacks. Host.Seconds
 * and Host.Frame advance time, and the asserts read velocity, animator triggers, collider states
 * and the game's catch state.
 */
using System.Linq;
using Character2DController;
using Runner.Boosters;
using Runner.Obstacles;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	/// <summary>What the character meets on the way: rocks, lava, boars, barrels, boxes, trap
	/// platforms, ropes, ledges and boosters, touched as the engine reports it.</summary>
	public class ObstacleTests : RunParts
	{
		/// <summary>
		/// With CharacterLayer at 8 this mask is 1 &lt;&lt; 8 = 256, so only the character layer
		/// counts as a hit.
		/// </summary>
		static readonly LayerMask CharacterMask = 1 << CharacterLayer;

		/// <summary>Starts the run and lets the character reach its top speed.</summary>
		void Running()
		{
			Begin();
			Land();
			// Two seconds let the character reach top speed, which later checks compare against.
			Host.Seconds(2);
		}

		/// <summary>
		/// Only the collider is set, and all other contact data keeps its default.
		/// </summary>
		static Collision2D Contact(Collider2D collider)
		{
			return new Collision2D { collider = collider };
		}

		[Fact]
		public void RockTripsTheCharacterWhoRecoversAfterThreeSeconds()
		{
			Running();
			float top = character.velocity.x;
			// The trip slows the character: in the next second it covers less than half of its top
			// speed.
			Add<TripOver>("Rock", "m_mask", CharacterMask).SendMessage("OnTriggerEnter2D", body);
			Assert.True(character._TripOver);
			Assert.Contains("Strip Over", character.animator.triggers);
			float x = character.transform.position.x;
			Host.Seconds(1);
			Assert.True(character.transform.position.x - x < top / 2);
			// At 3.5 s the trip is over, and one second later the speed is back at top.
			Host.Seconds(2.5f);
			Assert.False(character._TripOver);
			Host.Seconds(1);
			Assert.Equal(top, character.velocity.x);

			// A second rock trips the character again, so tripping can happen more than once.
			Add<TripOver>("Rock", "m_mask", CharacterMask).SendMessage("OnTriggerEnter2D", body);
			x = character.transform.position.x;
			Host.Seconds(1);
			Assert.True(character.transform.position.x - x < top / 2);
		}

		[Fact]
		public void LavaBurnsAndCatchesTheCharacter()
		{
			Running();
			// Lava reacts to the feet. It catches the character, hides its render, stops it and
			// spawns a BlupBig clone.
			Add<LavaScript>("Lava", "_BlupBigPrefab", Host.Prefab("BlupBig")).SendMessage("OnTriggerEnter2D", game.CharacterFeet);
			Host.Frame();
			Assert.True(game.Catched);
			Assert.False(game.CharacterRender.enabled);
			Assert.Equal(Vector2.zero, character.velocity);
			Assert.NotNull(GameObject.Find("BlupBig(Clone)"));
		}

		[Fact]
		public void BoarCatchesTheCharacter()
		{
			Running();
			// The boar starts as a child of a module so the test can check that the hit detaches
			// it.
			GameObject module = new GameObject("Module");
			WildBoarScript boar = With<WildBoarScript>(Obj("Jabali", typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D)), "impulse", new Vector2(-50, 0));
			boar.transform.parent = module.transform;
			Host.Frame();
			// The body hit catches the character and sets the boar to ignore collisions with the
			// body. After 0.3 s the boar has played Clash and then Run.
			boar.SendMessage("OnCollisionEnter2D", Contact(body));
			Assert.True(game.Catched);
			Assert.Contains("Die", character.animator.triggers);
			Assert.True(Physics2D.GetIgnoreCollision(boar.collider2D, body));
			Assert.Null(boar.transform.parent);
			Host.Seconds(0.3f);
			Assert.Equal(new[] { "Clash", "Run" }, boar.GetComponent<Animator>().triggers);
		}

		[Fact]
		public void BarrelAndWoodBoxBreakWhenTouched()
		{
			Running();
			GameObject go = Obj("Barrel", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D));
			// The barrel has two colliders. Only the first, solid one is set to ignore the body,
			// so the body can pass through while the added trigger still reports the touch.
			go.AddComponent<BoxCollider2D>().isTrigger = true;
			Sprite[] frames = { new Sprite("crack0"), new Sprite("crack1") };
			BarrelScript barrel = With<BarrelScript>(go, "impulse", new Vector2(-50, 0), "_Animation", frames, "_TimeBetweenFrames", 0.1f);
			Host.Frame();
			Assert.True(Physics2D.GetIgnoreCollision(go.GetComponents<Collider2D>()[0], body));
			Assert.True(barrel.rigidbody2D.velocity.x < 0);
			barrel.SendMessage("OnTriggerEnter2D", body);
			Assert.True(Playing("destroyboxbarrelsound"));
			// Frames are 0.1 s apart, so at 0.15 s the first crack frame is shown. At 0.65 s the
			// barrel is destroyed, and Unity's == compares a destroyed object equal to null.
			Host.Seconds(0.15f);
			Assert.Same(frames[0], go.GetComponent<SpriteRenderer>().sprite);
			Host.Seconds(0.5f);
			Assert.True(go == null);

			WoodBoxScript box = With<WoodBoxScript>(Obj("WoodBox", typeof(Animator)));
			// The wood box breaks on the feet as well.
			box.SendMessage("OnTriggerEnter2D", game.CharacterFeet);
			Assert.Contains("Destroy", box.GetComponent<Animator>().triggers);
		}

		[Fact]
		public void TrapPlatformDropsAfterItsDelayOrAtOnceWhenHit()
		{
			Running();
			Sprite[] frames = { new Sprite("fall0") };
			TrapPlataform[] traps = new TrapPlataform[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject go = Obj("Trap", typeof(BoxCollider2D));
				SpriteRenderer sprite = Child(go, "Sprite").AddComponent<SpriteRenderer>();
				// Both traps have a 0.5 s delay.
				traps[i] = With<TrapPlataform>(go, "timeToDestroy", 0.5f, "_Animation", frames, "_TimeBetweenFrames", 0.1f, "mySpr", sprite);
			}
			Host.Frame();
			// The first trap is touched by the feet and keeps its collider until the delay ends.
			// The second is hit by the body and drops at once.
			traps[0].SendMessage("OnCollisionEnter2D", Contact(game.CharacterFeet));
			traps[1].SendMessage("OnCollisionEnter2D", Contact(body));
			Host.Frame();
			Assert.True(traps[0].collider2D.enabled);
			Assert.False(traps[1].collider2D.enabled);
			Host.Seconds(0.6f);
			foreach (TrapPlataform trap in traps)
			{
				Assert.False(trap.collider2D.enabled);
				// After 0.6 s both traps have dropped: their sprite child sits at y = -1.1 and
				// shows the fall frame.
				Assert.Equal(-1.1f, trap.transform.GetChild(0).localPosition.y, 4);
				Assert.Same(frames[0], trap.GetComponentInChildren<SpriteRenderer>().sprite);
			}
			Assert.True(Playing("trapplatformsound"));
		}

		/// <summary>A rope hanging from its root: one kinematic segment that holds on whatever
		/// grabs it; its end is the segment itself.</summary>
		RopeScript Rope()
		{
			GameObject root = Obj("Rope", typeof(Rigidbody2D));
			root.rigidbody2D.isKinematic = true;
			GameObject segment = Child(root, "Segment");
			segment.AddComponent<Rigidbody2D>().isKinematic = true;
			// UI-layer touches are excluded from releasing the rope. The touch at screen centre
			// below is not on that layer, so it releases.
			RopeScript rope = With<RopeScript>(root, "impulseForce", new Vector2(10, 0), "ropeEnd", segment, "m_touchExclusion", (LayerMask)(1 << UILayer));
			// RopeChild links the segment back to its rope.
			Host.Set(segment.AddComponent<RopeChild>(), "ropeFather", rope);
			Host.Frame();
			return rope;
		}

		[Fact]
		public void RopeHoldsAndLetsGoWithASpeedBoost()
		{
			Running();
			Run run = character.RunScript;
			Vector2 max = run.obtainMaxVelocity();
			RopeScript rope = Rope();
			GameObject segment = rope.transform.GetChild(0).gameObject;
			// The body contact comes first, then the feet, and one frame later a DistanceJoint2D
			// ties the segment to the character. While held, the segment is on layer 16, is no
			// longer kinematic, and the Rope animator flag is on.
			segment.SendMessage("OnCollisionEnter2D", Contact(body));
			segment.SendMessage("OnCollisionEnter2D", Contact(game.CharacterFeet));
			Host.Frame();
			DistanceJoint2D joint = segment.GetComponent<DistanceJoint2D>();
			Assert.Same(character.rigidbody2D, joint.connectedBody);
			Assert.Equal(16, segment.layer);
			Assert.False(segment.rigidbody2D.isKinematic);
			Assert.True(character.animator.GetBool("Rope"));

			// Turning the segment to 50 degrees releases the character. The joints are disabled,
			// RopeChild is removed and the character leaves faster than its normal maximum, which
			// returns after one second.
			segment.transform.eulerAngles = new Vector3(0, 0, 50);
			Host.Frame();
			Assert.All(segment.GetComponents<DistanceJoint2D>(), j => Assert.False(j.enabled));
			Assert.Null(segment.GetComponent<RopeChild>());
			Assert.True(character.velocity.x > max.x);
			Host.Seconds(1);
			Assert.Equal(max, run.obtainMaxVelocity());

			// A second rope let go by a touch releases without raising the maximum.
			RopeScript other = Rope();
			other.transform.GetChild(0).SendMessage("OnCollisionEnter2D", Contact(body));
			Host.SetTouches(new Touch(0, new Vector2(640, 360), TouchPhase.Began));
			Host.Frame();
			Assert.False(other.transform.GetChild(0).GetComponent<DistanceJoint2D>().enabled);
			Assert.Equal(max, run.obtainMaxVelocity());
		}

		[Fact]
		public void ChaserJumpsAtAJumpColliderAndLandsPastTheMiddleOfTheJump()
		{
			Running();
			float x = character.transform.position.x;
			GameObject jump = Obj("JumpCollider", typeof(BoxCollider2D));
			jump.tag = "JumpCollider";
			// The jump collider sits at x - 8 with destinyPosition (4, 0), and the chaser starts
			// at x - 7.
			jump.transform.position = new Vector3(x - 8, 0, 0);
			With<JumpColliderScript>(jump, "destinyPosition", new Vector2(4, 0));
			GameObject go = Obj("Cuco", typeof(Animator), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Run));
			go.transform.position = new Vector3(x - 7, 0, 0);
			Cuco cuco = With<Cuco>(go, "maxDistanceToChar", 10f, "jumpGravity", 3);
			Host.Frame();
			// Entering the jump collider sets the chaser's gravity to jumpGravity, 3. After it is
			// moved on to x - 5, gravity is back at 0.
			cuco.SendMessage("OnTriggerEnter2D", jump.collider2D);
			Host.Frame();
			Assert.Equal(3f, go.rigidbody2D.gravityScale);
			go.transform.position = new Vector3(x - 5, 0, 0);
			Host.Frame();
			Assert.Equal(0f, go.rigidbody2D.gravityScale);
		}

		[Fact]
		public void CharacterClimbsLedgesAndLowRocksCutTheSlide()
		{
			Running();
			GameObject stone = new GameObject("Stone");
			stone.tag = "Destrabar";
			// This ledge trigger is parented to a stone tagged "Destrabar" and is not touched in
			// this test.
			With<EscalarRockScript>(Obj("TriggerEscalar", typeof(BoxCollider2D)), "PlatformMode", true).transform.parent = stone.transform;
			GameObject parent = new GameObject("Platform");
			GameObject point = new GameObject("Point");
			point.transform.position = new Vector3(character.transform.position.x + 2, 3, 0);
			EscalarRockScript climb = With<EscalarRockScript>(Obj("TriggerEscalar", typeof(BoxCollider2D)), "PlatformMode", true, "PointToTeleport", point);
			climb.transform.parent = parent.transform;
			// The climb trigger teleports the character to the point. While scaling, the camera
			// stops and running stops.
			climb.SendMessage("OnTriggerEnter2D", body);
			Host.Frame();
			Assert.True(character.IsScaling);
			Assert.False(game.CameraMotion.Move);
			Assert.Equal(point.transform.position, character.transform.position);
			Assert.False(character.RunScript.isRunning);
			// The animation-finish message ends the climb and restarts both the camera and the
			// run.
			character.SendMessage("ScalingAnimationFinish");
			Host.Frame();
			Assert.False(character.IsScaling);
			Assert.True(game.CameraMotion.Move);
			Assert.False(Host.Get<bool>(game.CameraMotion, "stoppedOneMomentInPlatform"));
			Assert.True(character.RunScript.isRunning);

			character.transform.position = new Vector3(character.transform.position.x, 0, 0);
			// A ledge built without PlatformMode stops a slide already under way.
			EscalarRockScript rock = With<EscalarRockScript>(Obj("Ledge", typeof(BoxCollider2D)));
			Flick(-100);
			Assert.True(character.SlideScript.isRunning);
			rock.SendMessage("OnTriggerEnter2D", body);
			Assert.False(character.SlideScript.isRunning || character.GetIsSlide());
			Host.Seconds(0.3f);
			// After 0.3 s a new downward flick slides again, so the cut does not block later
			// slides.
			Flick(-100);
			Host.Seconds(0.3f);
			Assert.True(character.SlideScript.isRunning);
			Host.Seconds(0.6f);
			// A jump disables the ledge's collider until the character falls again, here shown by
			// vertical velocity -1.
			Flick(100);
			Assert.False(rock.collider2D.enabled);
			character.velocity = new Vector2(character.velocity.x, -1);
			Host.Frame();
			Assert.True(rock.collider2D.enabled);
		}

		[Fact]
		public void BoostersRaiseTheCharacterAndSlowTheNearestMummyForAWhile()
		{
			Running();
			Run run = character.RunScript;
			Vector2 max = run.obtainMaxVelocity();
			boostCharacterVelocity boost = Add<boostCharacterVelocity>("Boost", "duringTime", 1f,
				"velocityToSum", new Vector2(5, 0), "maxVelocityToSum", new Vector2(5, 0), "m_collisionMask", CharacterMask);
			// Body and feet both touch the boost, yet the maximum rises by 5 only once, not 10.
			boost.SendMessage("OnTriggerEnter2D", body);
			boost.SendMessage("OnTriggerEnter2D", game.CharacterFeet);
			Host.Frame();
			Assert.Equal(max + new Vector2(5, 0), run.obtainMaxVelocity());
			Assert.True(character.velocity.x > max.x);
			// The boost lasts one second: at 0.7 s it is still raised and at 1.2 s it is back to
			// normal.
			Host.Seconds(0.7f);
			Assert.Equal(max + new Vector2(5, 0), run.obtainMaxVelocity());
			Host.Seconds(0.5f);
			Assert.Equal(max, run.obtainMaxVelocity());

			GameObject go = Obj("Cuco", typeof(Animator), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Run));
			// This chaser is tagged Momia and placed 2 units behind the character. The game's own
			// mummy is untagged so the slow booster finds only this one.
			go.tag = "Momia";
			go.transform.position = character.transform.position - new Vector3(2, 0, 0);
			Host.Set(go.GetComponent<Run>(), "m_maximunVelocity", new Vector2(6, 0));
			With<Cuco>(go, "maxDistanceToChar", 5f);
			game.Mummy.tag = "Untagged";
			boostSlowMummies slow = Add<boostSlowMummies>("SlowMummies", "duringTime", 1f, "velocityToRest", new Vector2(1, 0),
				"maxVelocityToRest", new Vector2(2, 0), "m_collisionMask", CharacterMask, "mummiesToAfect", 2);
			Host.Frame();
			slow.SendMessage("OnTriggerEnter2D", body);
			Host.Frame();
			Run mummy = go.GetComponent<Run>();
			// The maximum drops by maxVelocityToRest, from 6 to 4.
			Assert.Equal(new Vector2(4, 0), mummy.obtainMaxVelocity());
			// After the upgrade's FactorTime plus 1.3 s the maximum is back at 6 and the chaser
			// has stopped.
			Host.Seconds(MyStore.instance.FindSlowMummyUpgrades().FactorTime + 1.3f);
			Assert.Equal(new Vector2(6, 0), mummy.obtainMaxVelocity());
			Assert.Equal(Vector2.zero, go.rigidbody2D.velocity);
		}
	}
}
