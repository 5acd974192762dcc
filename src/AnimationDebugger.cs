using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Animation debugger.
/// </summary>
public class AnimationDebugger : MonoBehaviour
{
	/// <summary>
	/// The animation set to watch.
	/// </summary>
	public List<AnimationSet> animationSetsToWatch = new List<AnimationSet>();
	
	/// <summary>
	/// The background alpha.
	/// </summary>
	public float backgroundAlpha = 0.3f;
	
	/// <summary>
	/// All the colors for each AnimationSet
	/// </summary>
	public List<Color> colors = new List<Color>();

	/// <summary>
	/// Do we want to sort by layer
	/// </summary>
	public bool sortByLayer = true;

	/// <summary>
	/// Should we monitor all animations.
	/// </summary>
	public bool monitorAllAnimations = false;
	
	private Animation _animations;

	#region script

	/// <summary>
	/// Gets the animations.
	/// </summary>
	/// <value>The animations.</value>
	private Animation animations
	{
		get
		{
			if(_animations == null)
			{
				_animations = gameObject.GetComponentInChildren<Animation>();
			}
			
			return _animations;
		}
	}

	private void Awake()
	{
		if(monitorAllAnimations)
		{
			MonitorAllStates();
		}

		if(!Application.isEditor)
		{
			// Editor only. In builds the component removes itself, after MonitorAllStates has run
			// if it is enabled.
			Destroy(this);
		}
	}

	/// <summary>
	/// Makes the colors.
	/// </summary>
	private void MakeColors()
	{
		// Keeps exactly one color per watched set: extra colors are trimmed and missing ones
		// filled with random opaque colors, so colors[i] is always valid.
		if(colors.Count > animationSetsToWatch.Count)
		{
			colors.RemoveRange(animationSetsToWatch.Count, colors.Count - animationSetsToWatch.Count);
		}
		else
		{
			while(colors.Count < animationSetsToWatch.Count)
			{
				colors.Add(Imaging.randomOpaqueColor);
			}
		}
	}

	void OnGUI()
	{
		if(animations == null || animationSetsToWatch.Count == 0)
		{
			return;
		}

		MakeColors();
		
		Rect row = new Rect(5, 5, Screen.width - 10, 20);
		
		for(int i = 0; i < animationSetsToWatch.Count; i++)
		{
			Color col = colors[i];
			AnimationSet set = animationSetsToWatch[i];

			foreach(string animName in set.animations)
			{
				// Every watched name must exist on the Animation component; an unknown name yields
				// no state.
				AnimationState state = animations[animName];

				Color backColor = col;
				backColor.a = backgroundAlpha;
				GUI.color = backColor;

				GUI.DrawTexture(row, Imaging.blankTexture);

				// The weight bar is drawn at double the background alpha, e.g. 0.3 becomes 0.6,
				// over the full-width backdrop.
				backColor.a *= 2;
				GUI.color = backColor;

				GUI.DrawTexture(new Rect(row.x, row.y, row.width * state.weight, row.height), Imaging.blankTexture);

				// A white label means the state is playing; black means it is not.
				GUI.color = animations.IsPlaying(animName) ? Color.white : Color.black;
			
				Rect labelRect = row;
				
				labelRect.x += 10;
				GUI.Label(labelRect, "L: " + state.layer.ToString("00"));
				
				labelRect.x += 70;
				GUI.Label(labelRect, "W: " + state.weight.ToString("#0.000"));
				
				labelRect.x += 90;
				GUI.Label(labelRect, "NT: " + state.normalizedTime.ToString("#0.000"));
				
				labelRect.x += 95;
				GUI.Label(labelRect, state.name);
				
				row.y += row.height + 1;
			}
		}

		// Sorting happens after drawing, so a change in order shows on the next frame.
		if(sortByLayer)
		{
			SortByLayer(animationSetsToWatch);
		}
	}

	/// <summary>
	/// Monitors all animation states.
	/// </summary>
	public void MonitorAllStates()
	{
		AnimationSet newSet = new AnimationSet();

		// Replaces any sets configured in the inspector with a single set holding every state.
		foreach(AnimationState state in animations)
		{
			newSet.animations.Add(state.name);
		}

		animationSetsToWatch.Clear();
		animationSetsToWatch.Add(newSet);
	}
	
	/// <summary>
	/// Sorts by layer.
	/// </summary>
	public void SortByLayer(IEnumerable<AnimationSet> sets)
	{
		foreach(AnimationSet set in sets)
		{
			set.animations.Sort(LayerSorter);
		}
	}

	/// <summary>
	/// Compares two animations by layer, then by name.
	/// </summary>
	/// <returns>The comparison result.</returns>
	/// <param name="animA">Animation A name</param>
	/// <param name="animB">Animation B name</param>
	private int LayerSorter(string animA, string animB)
	{
		AnimationState stateA = animations[animA];	
		AnimationState stateB = animations[animB];

		// B is compared to A so that higher layers come first; ties are ordered by name ascending.
		int layerCheck = stateB.layer.CompareTo(stateA.layer);

		if(layerCheck == 0)
		{
			return stateA.name.CompareTo(stateB.name);
		}

		return layerCheck;
	}
	#endregion

	[System.Serializable]
	public class AnimationSet
	{
		public List<string> animations = new List<string>();
	}
}
