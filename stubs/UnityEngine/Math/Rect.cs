// Stand-in for the Unity engine (UnityEngine.Rect): a plain 2D rectangle so the game's scripts run outside Unity.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Rectangle from (x, y) with a width and height; min is (x, y), max is (x + width, y + height).</summary>
	public struct Rect : IEquatable<Rect>
	{
		float mX;
		float mY;
		float mWidth;
		float mHeight;

		public Rect(float x, float y, float width, float height)
		{
			mX = x;
			mY = y;
			mWidth = width;
			mHeight = height;
		}

		public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

		public float x { get { return mX; } set { mX = value; } }
		public float y { get { return mY; } set { mY = value; } }
		public float width { get { return mWidth; } set { mWidth = value; } }
		public float height { get { return mHeight; } set { mHeight = value; } }

		public Vector2 center
		{
			get { return new Vector2(mX + mWidth * 0.5f, mY + mHeight * 0.5f); }
			set { mX = value.x - mWidth * 0.5f; mY = value.y - mHeight * 0.5f; }
		}

		public Vector2 min
		{
			get { return new Vector2(xMin, yMin); }
			set { xMin = value.x; yMin = value.y; }
		}

		public Vector2 max
		{
			get { return new Vector2(xMax, yMax); }
			set { xMax = value.x; yMax = value.y; }
		}

		/// <summary>Setting a min edge keeps the max edge where it is.</summary>
		public float xMin
		{
			get { return Math.Min(mX, mX + mWidth); }
			set { float old = xMax; mX = value; mWidth = old - mX; }
		}

		public float yMin
		{
			get { return Math.Min(mY, mY + mHeight); }
			set { float old = yMax; mY = value; mHeight = old - mY; }
		}

		public float xMax
		{
			get { return Math.Max(mX, mX + mWidth); }
			set { mWidth = value - mX; }
		}

		public float yMax
		{
			get { return Math.Max(mY, mY + mHeight); }
			set { mHeight = value - mY; }
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.mX == b.mX && a.mY == b.mY && a.mWidth == b.mWidth && a.mHeight == b.mHeight;
		}

		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		public bool Equals(Rect other) { return this == other; }
		public override bool Equals(object other) { return other is Rect && this == (Rect)other; }
		public override int GetHashCode() { return mX.GetHashCode() ^ (mWidth.GetHashCode() << 2) ^ (mY.GetHashCode() >> 2) ^ (mHeight.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mWidth, mHeight);
		}
	}
}
