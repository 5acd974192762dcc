/*
 * Builds the melee enemy prefabs entirely in code. Enemy assembles the parts both kinds share: the
 * root's character components, the torso hit zone, the animated model, the clawed weapon and a
 * Brain child with movement actions. Cyclops and Makhai each add their own prioritizer to that
 * Brain. Melee then fills the prioritizer's shared behaviour fields through out arguments. Each
 * kind finally wires its own spawn-sequence components, and Makhai also adds its hit and stun
 * reactions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The melee enemies' prefabs: a root with combatant, status, events, navigation entity and body hit zone; a brain
	/// child with the prioritizer, its behaviours, actions and infos; a model child with the animations, whose events
	/// switch the claws' attack collider on and off.
	/// </summary>
	public static class Enemies
	{
		/// <summary>
		/// Level.Child copies its parent's layer, so every child made under an enemy root lands on
		/// this layer too.
		/// </summary>
		public const int EnemyLayer = 11;

		/// <summary>A Cyclops: it walks in from its start point (4 s), roars (2 s), then fights; no hit or stun reactions.</summary>
		public static GameObject Cyclops()
		{
			// Cyclops gets 300 health, and each claw blow deals 25; its two extra clips join the
			// model on layer 1 as looping clips.
			GameObject root = Enemy("Cyclops", 300, 25, new[] { "Cyclops-Walking", "Cyclops-Attack" });
			// Enemy always creates the Brain as a direct child of the root, so this Find succeeds.
			// Melee relies on the same layout through brain.transform.parent.
			GameObject brain = root.transform.Find("Brain").gameObject;
			AI_Prioritizer_Cyclops prioritizer = brain.AddComponent<AI_Prioritizer_Cyclops>();
			// The out arguments write straight into the prioritizer's fields, so one call fills
			// ten behaviour slots. The prioritizer must be added first, because Melee also sets
			// its combatant and events.
			Melee(prioritizer, brain, out prioritizer.endGameBehaviour, out prioritizer.getDead, out prioritizer.attackMeleeTarget, out prioritizer.moveToAttackTarget,
				out prioritizer.moveToFreeMeleePosition, out prioritizer.waitAtFreeMeleePosition, out prioritizer.advanceToHangBackRange,
				out prioritizer.waitAtHangBackRange, out prioritizer.fallBackToHangBackRange, out prioritizer.idleBehaviour);

			var spawn = brain.AddComponent<AI_A_SpawnSequence_Cyclops>();
			spawn.combatant = root.GetComponent<Combatant>();
			// Find returns the first Animation among the root and its children, inactive ones
			// included. The root has none, so this is the one on the Model child, and graphic and
			// renderer below resolve to that same object.
			spawn.animation = Level.Find<Animation>(root);
			spawn.graphic = spawn.animation.transform;
			spawn.renderer = spawn.graphic.GetComponent<Renderer>();
			// The walk-in points are children of the root. The start point sits 4 m along the
			// root's local +z, and the end point is at the root itself, so both move with each
			// spawned instance.
			spawn.startPosition = Point(root, "Walk-in Start", new Vector3(0, 0, 4));
			spawn.endPosition = Point(root, "Walk-in End", Vector3.zero);
			var wait = brain.AddComponent<AI_B_WaitForSpawnSequence_Cyclops>();
			wait.spawnSequence = spawn;
			wait.characterEvents = root.GetComponent<CharacterEvents>();
			// The links run in a chain: prioritizer to wait behaviour, wait behaviour to spawn
			// action.
			prioritizer.waitForSpawnSequence = wait;
			return root;
		}

		/// <summary>
		/// A Makhai: hidden until its spawn sequence is ready (at once without Kronos), then fights; hit and stun
		/// reactions.
		/// </summary>
		public static GameObject Makhai()
		{
			GameObject root = Enemy("Makhai", 80, 10, new[] { "fall", "standup" });
			GameObject brain = root.transform.Find("Brain").gameObject;
			CharacterEvents events = root.GetComponent<CharacterEvents>();
			Animation anim = Level.Find<Animation>(root);
			AI_Prioritizer_Makhai prioritizer = brain.AddComponent<AI_Prioritizer_Makhai>();
			Melee(prioritizer, brain, out prioritizer.endGameBehaviour, out prioritizer.getDead, out prioritizer.attackMeleeTarget, out prioritizer.moveToAttackTarget,
				out prioritizer.moveToFreeMeleePosition, out prioritizer.waitAtFreeMeleePosition, out prioritizer.advanceToHangBackRange,
				out prioritizer.waitAtHangBackRange, out prioritizer.fallBackToHangBackRange, out prioritizer.idleBehaviour);

			prioritizer.getHit = brain.AddComponent<AI_B_Instinct_TEST_GetHit>();
			prioritizer.getHit.characterEvents = events;
			var hit = brain.AddComponent<AI_A_GetHit_Simple>();
			hit.animation = anim;
			prioritizer.getHit.getHitAction = hit;
			prioritizer.getStunned = brain.AddComponent<AI_B_Instinct_GetStunned>();
			prioritizer.getStunned.characterEvents = events;
			// The chained assignment stores the new stun action in the behaviour's field and in a
			// local in one step.
			AI_A_GetStunned stun = prioritizer.getStunned.getStunnedAction = brain.AddComponent<AI_A_GetStunned>();
			stun.animation = anim;
			stun.navigationEntity = root.GetComponent<NavigationEntity>();
			stun.fallDownAnimation = "fall";
			stun.standUpAnimation = "standup";
			// Setting ClampForever on the states makes fall and standup hold their last frame
			// instead of looping as Enemy set them.
			anim["fall"].wrapMode = anim["standup"].wrapMode = WrapMode.ClampForever;

			prioritizer.waitForSpawn = brain.AddComponent<AI_B_WaitForSpawnSequence_Makhai>();
			prioritizer.waitForSpawn.spawnSequence = brain.AddComponent<AI_A_SpawnSequence_Makhai>();
			((AI_A_SpawnSequence_Makhai)prioritizer.waitForSpawn.spawnSequence).fireballPrefab = Chimeras.Fireball();
			prioritizer.waitForSpawn.characterEvents = events;
			// This resolves to the torso's hit zone, the only CombatDamageCollider under the root.
			prioritizer.waitForSpawn.damageCollider = Level.Find<CombatDamageCollider>(root);
			prioritizer.waitForSpawn.shadowProjector = Level.Child(root, "Shadow").AddComponent<PlaneShadowProjector>();
			return root;
		}

		/// <summary>The parts every melee enemy shares; the brain child is left for the prioritizer.</summary>
		internal static GameObject Enemy(string kind, float health, float damage, string[] extraClips)
		{
			// The tag is the kind string itself, for example "Makhai".
			var root = new GameObject(kind) { tag = kind, layer = EnemyLayer };
			EngineHost.Prefab(root);
			CharacterEvents events = root.AddComponent<CharacterEvents>();
			CharacterStatus status = root.AddComponent<CharacterStatus>();
			status.characterEvents = events;
			// Health starts full, for example 300 of 300 for the Cyclops.
			status.maxHealth = status.health = health;
			Combatant combatant = root.AddComponent<Combatant>();
			combatant.characterEvents = events;
			combatant.faction = CombatFaction.badGuys;
			// Any kind other than "Cyclops" is typed as Makhai.
			combatant.combatantType = kind == "Cyclops" ? CombatantType.Cyclops : CombatantType.Makhai;
			combatant.registerOnStart = true;
			NavigationEntity entity = root.AddComponent<NavigationEntity>();
			root.AddComponent<LimbLookup>();
			root.AddComponent<CleanUpAfterDeath>().characterEvents = events;
			root.AddComponent<AIMovementAnimation>().idleAnimation = "idle";
			root.GetComponent<AIMovementAnimation>().walkAnimation = root.GetComponent<AIMovementAnimation>().runAnimation = "walk";

			GameObject body = Level.Child(root, "torso");
			CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
			capsule.center = new Vector3(0, 1, 0);
			capsule.height = 2;
			capsule.radius = 0.5f;
			body.AddComponent<CombatDamageCollider>().characterEvents = events;

			GameObject model = Level.Child(root, "Model");
			model.tag = "MaterialSwapRenderer"; // the player's target glows
			model.AddComponent<MeshRenderer>();
			Animation anim = model.AddComponent<Animation>();
			// Idle and walk loop on layer 0 and match the names given to AIMovementAnimation
			// above.
			foreach (string clip in new[] { "idle", "walk" })
				Level.Clip(anim, clip, 1f, WrapMode.Loop, 0);
			foreach (string clip in new[] { "attack1", "attack2", "gethit1", "gethit2", "death1" })
				Level.Clip(anim, clip, 1f, clip.StartsWith("death") ? WrapMode.ClampForever : WrapMode.Once, 1);
			foreach (string clip in extraClips)
				Level.Clip(anim, clip, 1f, WrapMode.Loop, 1);
			GameObject claws = Level.Child(root, "Claws");
			Weapon weapon = claws.AddComponent<Weapon>();
			weapon.owner = root;
			weapon.damage = damage;
			weapon.damageType = DamageType.melee;
			// This must follow the clip setup, because Level.Events looks up attack1 and attack2
			// with GetClip to attach their SetLethal and SetUnlethal events.
			Level.AttackCollider(claws, weapon, events, anim, new[] { "attack1", "attack2" });

			GameObject brain = Level.Child(root, "Brain");
			AI_A_TravelTransform travel = brain.AddComponent<AI_A_TravelTransform>();
			travel.navigationEntity = entity;
			travel.pathing = brain.AddComponent<AI_I_Pathing>();
			travel.pathing.navigationEntity = entity;
			AI_A_Grounding grounding = brain.AddComponent<AI_A_Grounding>();
			grounding.navigationEntity = entity;
			// The shift turns layer 9 into a mask of 512, so grounding tests the ground layer
			// alone.
			grounding.surfaceLayers = 1 << Level.GroundLayer;
			brain.AddComponent<AI_A_FocusOn>().navigationEntity = entity;
			brain.AddComponent<AI_A_Flocking>().navigationEntity = entity;
			brain.AddComponent<AI_I_WeightedTargetFinding>();
			Effects.Enemy(root);
			return root;
		}

		/// <summary>The melee behaviours and their actions, on the brain beside the prioritizer.</summary>
		static void Melee(AI_BehaviourPrioritizer prioritizer, GameObject brain, out AI_Behaviour endGame, out AI_B_Instinct_TEST_Dead getDead,
			out AI_B_Melee_AttackTarget_Makhai attack, out AI_B_Melee_MoveToAttackTarget_Formation moveToTarget, out AI_B_Melee_MoveToFreeMeleePosition moveToSlot,
			out AI_B_Melee_WaitAtFreeMeleePosition waitAtSlot, out AI_B_Melee_AdvanceToHangBackRange advance, out AI_B_Melee_WaitAtHangBackRange hangBack,
			out AI_B_Melee_FallBackToHangBackRange fallBack, out AI_Behaviour idle)
		{
			// The root is the brain's parent, so this method only works on a brain that is a
			// direct child of the enemy root.
			GameObject root = brain.transform.parent.gameObject;
			CharacterEvents events = root.GetComponent<CharacterEvents>();
			Animation anim = Level.Find<Animation>(root);
			NavigationEntity entity = root.GetComponent<NavigationEntity>();
			prioritizer.combatant = root.GetComponent<Combatant>();
			// The back-reference lets the combatant reach its prioritizer.
			prioritizer.combatant.brain = prioritizer;
			prioritizer.characterEvents = events;

			getDead = brain.AddComponent<AI_B_Instinct_TEST_Dead>();
			getDead.characterStatus = root.GetComponent<CharacterStatus>();
			getDead.deathAction = brain.AddComponent<AI_A_GetDead>();
			getDead.deathAction.animation = anim;
			// "death1" must match the clip Enemy added to the model.
			getDead.deathAction.deathAnimations = new[] { "death1" };

			// One targeting component is shared by the attack, approach, slot and hang-back
			// behaviours, so they all act on the same target.
			AI_I_MeleeTargeting targeting = brain.AddComponent<AI_I_MeleeTargeting>();
			targeting.brain = prioritizer;
			targeting.navigationEntity = entity;
			targeting.characterEvents = events;
			AI_I_TestMeleeRange ranger = brain.AddComponent<AI_I_TestMeleeRange>();

			attack = brain.AddComponent<AI_B_Melee_AttackTarget_Makhai>();
			attack.meleeTargeting = targeting;
			attack.attackMelee = brain.AddComponent<AI_A_AttackMelee>();
			attack.attackMelee.characterEvents = events;
			attack.attackMelee.animation = anim;
			moveToTarget = brain.AddComponent<AI_B_Melee_MoveToAttackTarget_Formation>();
			moveToTarget.meleeTargeting = targeting;
			moveToTarget.characterEvents = events;
			moveToSlot = brain.AddComponent<AI_B_Melee_MoveToFreeMeleePosition>();
			moveToSlot.meleeTargeting = targeting;
			waitAtSlot = brain.AddComponent<AI_B_Melee_WaitAtFreeMeleePosition>();
			waitAtSlot.meleeTargeting = targeting;
			advance = brain.AddComponent<AI_B_Melee_AdvanceToHangBackRange>();
			hangBack = brain.AddComponent<AI_B_Melee_WaitAtHangBackRange>();
			fallBack = brain.AddComponent<AI_B_Melee_FallBackToHangBackRange>();
			// The three range behaviours share one ranger and one targeting component.
			advance.ranger = hangBack.ranger = fallBack.ranger = ranger;
			advance.meleeTargeting = hangBack.meleeTargeting = fallBack.meleeTargeting = targeting;
			// idle and endGame end up as the same AI_B_Idle instance.
			idle = endGame = brain.AddComponent<AI_B_Idle>();
		}

		internal static Transform Point(GameObject root, string name, Vector3 local)
		{
			// Point creates a named child and places it at a local offset from the root, for
			// example (0, 0, 4) for the Cyclops' walk-in start.
			Transform t = Level.Child(root, name).transform;
			t.localPosition = local;
			return t;
		}
	}
}
