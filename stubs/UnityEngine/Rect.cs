// Part of the stand-in for the Unity engine: Rect, the 2D rectangle used for GUI and screen space.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Axis-aligned rectangle given by its (x, y) corner, width and height.</summary>
	public struct Rect : IEquatable<Rect>
	{
		float m_x;
		float m_y;
		float m_width;
		float m_height;

		public Rect(float x, float y, float width, float height)
		{
			m_x = x;
			m_y = y;
			m_width = width;
			m_height = height;
		}

		public Rect(Rect source)
			: this(source.m_x, source.m_y, source.m_width, source.m_height)
		{
		}

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }

		/// <summary>Setting moves the left edge and keeps the right edge.</summary>
		public float xMin
		{
			get { return m_x; }
			set
			{
				float oldMax = xMax;
				m_x = value;
				m_width = oldMax - m_x;
			}
		}

		/// <summary>Setting moves the top (lowest y) edge and keeps the other.</summary>
		public float yMin
		{
			get { return m_y; }
			set
			{
				float oldMax = yMax;
				m_y = value;
				m_height = oldMax - m_y;
			}
		}

		public float xMax
		{
			get { return m_x + m_width; }
			set { m_width = value - m_x; }
		}

		public float yMax
		{
			get { return m_y + m_height; }
			set { m_height = value - m_y; }
		}

		/// <summary>Middle point.</summary>
		public Vector2 center
		{
			get { return new Vector2(m_x + m_width * 0.5f, m_y + m_height * 0.5f); }
		}

		/// <summary>True when point lies inside; the min edges count as inside, the max edges do not.</summary>
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		/// <summary>Contains for the x and y of point; z is ignored.</summary>
		public bool Contains(Vector3 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		/// <summary>True when the two rectangles share some area.</summary>
		public bool Overlaps(Rect other)
		{
			return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
		}

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.m_x == rhs.m_x && lhs.m_y == rhs.m_y && lhs.m_width == rhs.m_width && lhs.m_height == rhs.m_height;
		}

		public static bool operator !=(Rect lhs, Rect rhs)
		{
			return !(lhs == rhs);
		}

		public bool Equals(Rect other)
		{
			return m_x.Equals(other.m_x) && m_y.Equals(other.m_y) && m_width.Equals(other.m_width) && m_height.Equals(other.m_height);
		}

		public override bool Equals(object other)
		{
			return other is Rect r && Equals(r);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(m_x, m_y, m_width, m_height);
		}

		/// <summary>"(x:0.00, y:0.00, width:0.00, height:0.00)", as Unity prints it.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
		}
	}
}
