// Part of the stand-in for the Unity engine: Material and Shader as data holders (named shader properties, render queue).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>
	/// A shader and the values of its properties. Colours and vectors share one table (a colour reads back as a
	/// vector and the other way round); a property never set reads as zero.
	/// </summary>
	public class Material : Object
	{
		Shader _shader;
		int _renderQueue = -1;
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		/// <summary>Instance id of the Renderer this material is the own copy of (0: none).</summary>
		internal int instanceFor;

		/// <summary>A material with a shader made from ShaderLab source text.</summary>
		public Material(string contents)
		{
			name = "";
			_shader = Shader.FromSource(contents);
		}

		public Material(Shader shader)
		{
			name = "";
			_shader = shader;
		}

		/// <summary>A copy of source: its name, shader, render queue and every property value.</summary>
		public Material(Material source)
		{
			name = source.name;
			_shader = source._shader;
			_renderQueue = source._renderQueue;
			vectors = new Dictionary<string, Vector4>(source.vectors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Shader shader
		{
			get { return _shader; }
			set { _shader = value; }
		}

		/// <summary>The "_Color" property.</summary>
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		/// <summary>The "_MainTex" property.</summary>
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		/// <summary>The shader's queue (2000, geometry, for every shader here) until set.</summary>
		public int renderQueue
		{
			get { return _renderQueue >= 0 ? _renderQueue : 2000; }
			set { _renderQueue = value; }
		}

		/// <summary>How many passes the shader has (counted in its source text; 1 for shaders found by name).</summary>
		public int passCount
		{
			get { return _shader != null ? _shader.passes : 1; }
		}

		/// <summary>Activates a pass for drawing with GL; true for a pass the shader has.</summary>
		public bool SetPass(int pass)
		{
			return pass >= 0 && pass < passCount;
		}

		/// <summary>True when the property has a value here or the shader's source declares it.</summary>
		public bool HasProperty(string propertyName)
		{
			return vectors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || textures.ContainsKey(propertyName)
				|| (_shader != null && _shader.declared.Contains(propertyName));
		}

		public Color GetColor(string propertyName)
		{
			return GetVector(propertyName);
		}

		public void SetColor(string propertyName, Color color)
		{
			vectors[propertyName] = color;
		}

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			vectors.TryGetValue(propertyName, out v);
			return v;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			floats.TryGetValue(propertyName, out f);
			return f;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			textures.TryGetValue(propertyName, out t);
			return t;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		/// <summary>Every texture property set here, for the host's description of the screen.</summary>
		internal IEnumerable<KeyValuePair<string, Texture>> Textures()
		{
			return textures;
		}

		/// <summary>Every float property set here, for the host's description of the screen.</summary>
		internal IEnumerable<KeyValuePair<string, float>> Floats()
		{
			return floats;
		}
	}

	/// <summary>A shader known by name; every shader is supported here.</summary>
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		/// <summary>Passes in the shader's source (1 when it has none).</summary>
		internal int passes = 1;

		/// <summary>Property names the shader's source declares.</summary>
		internal HashSet<string> declared = new HashSet<string>();

		Shader(string name)
		{
			this.name = name;
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			Engine.onReset += () =>
			{
				found.Clear();
				globalMaximumLOD = int.MaxValue;
			};
		}

		/// <summary>The shader of that name (the same one each time); null only for no name.</summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Shader s;
			if (!found.TryGetValue(name, out s) || s == null)
				found[name] = s = new Shader(name);
			return s;
		}

		/// <summary>A new shader from ShaderLab source: its name, declared properties and passes are read from the text.</summary>
		internal static Shader FromSource(string source)
		{
			source = source ?? "";
			Match named = Regex.Match(source, "Shader\\s*\"([^\"]*)\"");
			var s = new Shader(named.Success ? named.Groups[1].Value : "");
			s.passes = Math.Max(1, Regex.Matches(source, "\\bPass\\s*\\{").Count);
			Match props = Regex.Match(source, "Properties\\s*\\{");
			if (props.Success)
			{
				int depth = 0, end = props.Index + props.Length - 1;
				for (; end < source.Length; end++)
				{
					if (source[end] == '{')
						depth++;
					else if (source[end] == '}' && --depth == 0)
						break;
				}
				string block = source.Substring(props.Index, Math.Min(end, source.Length) - props.Index);
				foreach (Match m in Regex.Matches(block, "(_?[A-Za-z]\\w*)\\s*\\(\\s*\""))
					s.declared.Add(m.Groups[1].Value);
			}
			return s;
		}

		public bool isSupported
		{
			get { return true; }
		}

		/// <summary>The highest shader level of detail used everywhere; no limit until set.</summary>
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
	}
}
