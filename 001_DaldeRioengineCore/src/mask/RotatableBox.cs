using System;
using Microsoft.Xna.Framework;
using DaldeRio.engineCore.mask;

namespace DaldeRio.engineCore.mask
{
    /// <summary>
    /// Determines if collisions are checked via a rotated rectangle relative to the object
    /// The position of the RotateableBox and the angle of rotation must still be specified
    /// by the object of which RotatableBox consitutes a mask for. width/height are still
    /// stored for unrotated dimensions
    /// </summary>
    public class RotatableBox : Mask
    {
        private Vector2 _Origin = Vector2.Zero;

        /// <summary>
        /// X position of the hitbox relative to Mask.parent
        /// </summary>
        public int X = 0;
        /// <summary>
        /// Y position of the hitbox relative to Mask.parent
        /// </summary>
        public int Y = 0;

        private int _Width = 0;
        private int _Height = 0;
		/// <summary>
		/// NaN never equals any value, so the constructor's first Rotation assignment always passes
		/// the equality check and runs translateMask, even for an angle of 0.
		/// </summary>
		private float _Rotation = float.NaN;

		private Vector2[] points = new Vector2[4];
		private float rotLeft, rotTop, rotRight, rotBottom;
		private Vector2[] rotatedPoints;
		private Vector2[] Axes;


		/// <summary>
		/// How many pixels to move the hitbox origin to the right (rotated) from the object's origin (default), in world-space.
		/// </summary>
		public Vector2 Origin { 
            get { return _Origin; } 
            set { _Origin = value; createPoints(); }
        }
		/// <summary>
		/// The width of the hitbox, in world-space.
		/// </summary>
		public int Width {
			get { return _Width; }
			set { _Width = value; createPoints(); }
		}
        /// <summary>
        /// The height of the hitbox, in world-space.
        /// </summary>
        public int Height
        {
            get { return _Height; }
            set { _Height = value; createPoints(); }
        }

		public float RotLeft
		{
			get { return rotLeft; }
			protected set { rotLeft = value; }
		}

		public float RotTop
		{
			get { return rotTop; }
			protected set { rotTop = value; }
		}

		public float RotRight
		{
			get { return rotRight; }
			protected set { rotRight = value; }
		}

		public float RotBottom
		{
			get { return rotBottom; }
			protected set { rotBottom = value; }
		}

		public float Rotation { 
			get { return _Rotation; }
			set {
				if (_Rotation == value) return;
				_Rotation = value;
				// (Re-)Rotate mask via matrix transformation
				translateMask();
			}
		}

		public Vector2[] translatedPoints
		{
			get { return rotatedPoints; }
			protected set { rotatedPoints = value; }
		}

		public Vector2[] axes
		{
			get { return Axes; }
			protected set { Axes = value; }
		}

		/// <summary>
		/// Creates an oriented mask.
		/// </summary>
		/// <param name="width">Width of mask (rotated), in world-space</param>
		/// <param name="height">Height of mask (rotated), in world-space</param>
        /// <param name="x">Horizontal offset from Entity.X</param>
        /// <param name="y">Vertical offset from Entity.Y</param>
        /// <param name="angle">Starting rotation angle for the box</param>
        public RotatableBox(int width, int height, int x = 0, int y = 0, float angle = 0)
        {
            translatedPoints = new Vector2[4];
            X = x;
            Y = y;
            _Width = width;
            _Height = height;

			// Passes false because rotatedPoints must be filled once by the Rotation setter below;
			// translating here as well would only repeat the same work.
			createPoints(false);
			Rotation = angle; // Also calls translateMask()

            // Setup delegation
            collideDelegate<Mask> _CM = new collideDelegate<Mask>(collideMask);
            collideDelegate<Hitbox> _CH = new collideDelegate<Hitbox>(collideHitbox);
            collideDelegate<RotatableBox> _CR = new collideDelegate<RotatableBox>(collideRotatableBox);
            
			// The keys are added only when absent, so building a second box never throws on a
			// duplicate key.
			if (!_check.ContainsKey(typeof(Mask))) _check.Add(typeof(Mask), _CM);
            if (!_check.ContainsKey(typeof(Hitbox))) _check.Add(typeof(Hitbox), _CH);
            if (!_check.ContainsKey(typeof(RotatableBox))) _check.Add(typeof(RotatableBox), _CR);
            
        }

        private void createPoints(bool updateTranslate = true)
        {
            // Set all points of entity before any rotation
            points[0] = new Vector2(0 - Origin.X, 0 - Origin.Y);
            points[1] = new Vector2(Width - Origin.X, 0 - Origin.Y);
            points[2] = new Vector2(0 - Origin.X, Height - Origin.Y);
            points[3] = new Vector2(Width - Origin.X, Height - Origin.Y);
			if (updateTranslate)
				translateMask();
        }

        /// <summary>
        /// Rotate the Mask and accommodate other members as needed (solidify the mask)
        /// </summary>
        private void translateMask()
        {
            Matrix _m = Matrix.CreateRotationZ(_Rotation);
			// Rotation is around the local (0,0), which createPoints has already moved to Origin,
			// so the box turns about Origin and not about its corner.
			Vector2.Transform(points, ref _m, rotatedPoints);

			// Update rectangular bounding box to reflect rotated mask
			rotRight = rotLeft = (int)rotatedPoints[0].X;
			rotBottom = rotTop = (int)rotatedPoints[0].Y;
			foreach (Vector2 pt in rotatedPoints)
			{
				rotLeft = (rotLeft < pt.X) ? rotLeft : pt.X;
				rotTop = (rotTop < pt.Y) ? rotTop : pt.Y;
				rotRight = (rotRight > pt.X) ? rotRight : pt.X;
				rotBottom = (rotBottom > pt.Y) ? rotBottom : pt.Y;
			}

			// Adjust bounding box to reflect where the mask exists relative to parent
            rotLeft += X;
			rotRight += X;
			rotTop += Y;
			rotBottom += Y;

			// Recalculate axes used for testing collisions using SAT
			axes = getAxes(rotatedPoints);
		}

        protected override bool collideMask(Mask other)
		{
			// Only the parent's full Width and Height are used, placed at the parent's position,
			// so a plain Mask is tested as an axis-aligned box.
			Vector2[] rotOtherPts = {
				new Vector2(0,0),
				new Vector2(other.parent.Width, 0),
				new Vector2(0, other.parent.Height),
				new Vector2(other.parent.Width, other.parent.Height)
			};
			
			// Do expensive calculation
			return separatingAxisCollision(other, rotOtherPts);
        }

		protected virtual bool collideHitbox(Hitbox other)
        {
			// First check to see if the positions are near (preliminarily rejects)
			if ((parent.X + RotRight > other.parent.X + other._x) && (parent.Y + RotBottom > other.parent.Y + other._y) && (parent.X + RotLeft < other.parent.X + other._x + other._width) && (parent.Y + RotTop < other.parent.Y + other._y + other._height))
			{
				// Define edge points in terms of offset from mask
				Vector2[] otherPts = new Vector2[] {
					new Vector2(other._x, other._y),
					new Vector2(other._x + other._width, other._y),
					new Vector2(other._x, other._y + other._height),
					new Vector2(other._x + other._width, other._y + other._height)
				};
				
				// Do expensive calculation
				return separatingAxisCollision(other, otherPts);
			}
			
			return false;
        }

        protected virtual bool collideRotatableBox(RotatableBox other)
        {
			// No bounding-box pre-check here; the other box's own rotated axes replace
			// DEFAULT_AXES, and its points are moved by its own X/Y offset.
			Vector2 offset = new Vector2(other.X, other.Y);
			return separatingAxisCollision(other, Array.ConvertAll(other.translatedPoints, p => p + offset), other.axes);
        }

        // Default axes just consist of horizontal and vertical edges
        static Vector2[] DEFAULT_AXES = new Vector2[] {
			new Vector2(1, 0),
			new Vector2(0, 1)
		};
		/// <summary>
		/// Separating axis test: the shapes collide only if their projections overlap on every
		/// candidate axis. With no otherAxes, the other shape is treated as axis-aligned.
		/// </summary>
		private bool separatingAxisCollision(Mask other, Vector2[] otherPoints, Vector2[] otherAxes = null)
		{
			if (otherAxes == null)
				otherAxes = DEFAULT_AXES;

			// We must translate our own local points and axes to have an offset from parent
			Vector2[] translatedPts = new Vector2[translatedPoints.Length];
			Vector2[] translatedOtherPts = new Vector2[otherPoints.Length];
			int i = translatedPoints.Length; while (--i >= 0)
			{
				translatedPts[i] = new Vector2(translatedPoints[i].X + X + parent.X, translatedPoints[i].Y + Y + parent.Y);
			}
			i = otherPoints.Length; while (--i >= 0)
			{
				translatedOtherPts[i] = new Vector2(otherPoints[i].X + other.parent.X, otherPoints[i].Y + other.parent.Y);
			}

			Projection proj, otherProj;
			foreach (var vector in axes)
			{
				proj = getProjection(vector, translatedPts);
				otherProj = getProjection(vector, translatedOtherPts);
				if (!proj.overlap(otherProj))
				{
					// Separating axis found! Early Exit!
					return false;
				}
			}
			foreach (var otherVector in otherAxes)
			{
				proj = getProjection(otherVector, translatedPts);
				otherProj = getProjection(otherVector, translatedOtherPts);

				if (!proj.overlap(otherProj))
				{
					// Separating axis found! Early Exit!
					return false;
				}

			}
			return true;
		}


		private Vector2[] getAxes(Vector2[] testPoints)
		{
			Vector2[] retAxes = new Vector2[2];
			// Edges 1-0 and 2-0 are the box's two perpendicular sides, so two axes cover all four
			// edges. With zero width or height, Normalize gets a zero vector and the axis is no
			// longer unit length.
			retAxes[0] = perp(testPoints[0] - testPoints[1]);
			retAxes[0].Normalize();
			retAxes[1] = perp(testPoints[2] - testPoints[0]);
			retAxes[1].Normalize();
			return retAxes;
		}
		private Vector2 perp(Vector2 edge)
		{
			return new Vector2(-edge.Y, edge.X);
		}
		private Projection getProjection(Vector2 axis, Vector2[] otherPoints)
		{
			float min = Vector2.Dot(axis, otherPoints[0]), max = min;
			float projVal;
			for (int i = 1; i < otherPoints.Length; i++)
			{
				projVal = Vector2.Dot(axis, otherPoints[i]);
				// The else-if skips the max check when a value sets a new min. This is fine
				// because min and max both start at point 0, so a value below min can never also
				// be above max.
				if (projVal < min)
				{
					min = projVal;
				}
				else if (projVal > max)
				{
					max = projVal;
				}
			}
			Projection retp = new Projection(min, max);
			return retp;
		}
    }

	internal class Projection
	{
		private float min, max;
		public Projection(float _min, float _max)
		{
			min = _min;
			max = _max;
		}
		public bool overlap(Projection other)
		{
			// Strict comparisons mean shapes that only touch at an edge, for example max 10
			// against other.min 10, do not count as overlapping.
			return (max > other.min && min < other.max);
		}
	}
}
