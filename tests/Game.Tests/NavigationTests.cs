using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game's navigation: A* over the polygons of a mesh built as a scene builder builds one.</summary>
	public class NavigationTests : GameTest
	{
		/// <summary>
		/// Six 2 x 2 squares:  D E F (z 2..4)
		///                     A B C (z 0..2), x from 0 to 6.
		/// </summary>
		static void BuildMesh()
		{
			Example.Level.NavigationGrid(3, 2, 0, 0, 2, i => "ABCDEF".Substring(i, 1));
		}

		static BlockNavMeshPolygon Block(Vector3 at)
		{
			var go = new GameObject("Blocker");
			go.transform.position = at;
			return go.AddComponent<BlockNavMeshPolygon>();
		}

		static NavigationEntity Entity(Vector3 at)
		{
			var go = new GameObject("Entity");
			go.transform.position = at;
			return go.AddComponent<NavigationEntity>();
		}

		/// <summary>A traveller as an enemy is made: its pathing on a child of the entity's object.</summary>
		static AI_I_Pathing Traveller(NavigationEntity entity)
		{
			var brain = new GameObject("Brain");
			brain.transform.parent = entity.transform;
			return brain.AddComponent<AI_I_Pathing>();
		}

		static string Names(List<IAStarNode> path)
		{
			return string.Concat(path.Select(node => ((NavigationPolygon)node).name));
		}

		[Fact]
		public void APathGoesRoundAPolygonBlockedForTheTravellersLayer()
		{
			BuildMesh();
			Block(new Vector3(3, 0, 1));
			NavigationEntity walker = Entity(new Vector3(1, 0, 1));
			NavigationEntity goal = Entity(new Vector3(5, 0, 1));
			AI_I_Pathing pathing = Traveller(walker);
			EngineHost.Step(2);

			List<IAStarNode> path = pathing.GetPath(walker, goal);
			Assert.Equal("ADEFC", Names(path));
			Line line = pathing.GetLine(path, walker, goal);
			Assert.True(line.destination == new Vector3(2 - pathing.cornerClearance, 0, 2), "first corner " + line.destination);
			Assert.True(pathing.IsReachable(goal.currentPolygon));

			// The blocker closes layers 1 and 2 only: a traveller on layer 4 goes straight through.
			walker.travelLayers = 4;
			path = pathing.GetPath(walker, goal);
			Assert.Equal("ABC", Names(path));
			Assert.True(pathing.GetLine(path, walker, goal).destination == goal.position);
		}

		[Fact]
		public void NoPathLeadsToAGoalThatIsCutOff()
		{
			BuildMesh();
			Block(new Vector3(3, 0, 1));
			BlockNavMeshPolygon upper = Block(new Vector3(3, 0, 3));
			NavigationEntity walker = Entity(new Vector3(1, 0, 1));
			NavigationEntity goal = Entity(new Vector3(5, 0, 1));
			AI_I_Pathing pathing = Traveller(walker);
			EngineHost.Step(2);

			Assert.Null(pathing.GetPath(walker, goal));
			Assert.Null(pathing.GetLine(null, walker, goal));
			Assert.False(pathing.IsReachable(goal.currentPolygon));
			Assert.False(pathing.IsReachable(new Vector3(5, 0, 3)));
			Assert.True(pathing.IsReachable(new Vector3(1, 0, 3)));

			upper.Unblock();
			Assert.Equal("ADEFC", Names(pathing.GetPath(walker, goal)));
			Assert.True(pathing.IsReachable(goal.currentPolygon));
		}
	}
}
