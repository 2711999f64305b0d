using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataStructures {
	/// <summary>
	/// A matrix type implementation as a 2D array of floats. It mainly functions
	/// to convert implicitly from native UnityEngine.Vector{2, 3, 4} types,
	/// which makes sense as they also function as matrices in space. This class
	/// can also be explicitly cast back into respective vector types.
	/// </summary>
	public class Matrix {
		/// <summary>
		/// Rows; the public constructor requires m to divide the entry count evenly.
		/// </summary>
		public int M { get; private set; }
		/// <summary>
		/// Columns; zero when the public constructor gets no entries.
		/// </summary>
		public int N { get; private set; }
		public const int BEZIER_STEPS = 50;

		private readonly float[,] entries;
		public float this[int i, int j] {
			get => this.entries[i, j];
		}

		/// <summary>
		/// Entries are read row by row. For example, new Matrix(2, 1, 2, 3, 4, 5, 6) is 2x3 and
		/// this[1, 0] is 4. An m of 0 throws DivideByZeroException from the modulo.
		/// </summary>
		public Matrix (int m, params float[] entries) {
			if (entries.Length % m != 0) {
				throw new ArgumentException ("The number of input entries is indivisible by the input number of rows.", nameof (entries));
			}
			this.M = m;
			this.N = entries.Length / m;
			this.entries = new float[this.M, this.N];
			for (int i = 0; i < this.M; i++) {
				for (int j = 0; j < this.N; j++) {
					this.entries[i, j] = entries[i * this.N + j];
				}
			}
		}

		/// <summary>
		/// The array is kept by reference, not copied, so later writes to it change this matrix.
		/// </summary>
		internal Matrix (float[,] entries) {
			this.M = entries.GetLength (0);
			this.N = entries.GetLength (1);
			this.entries = entries;
		}

		/// <summary>
		/// Row k holds the weight of control point k as powers of t. Row 0 is (1-t)^3 = 1 - 3t +
		/// 3t^2 - t^3.
		/// </summary>
		public static readonly Matrix cubicBezier =
			new Matrix (4,
				1, -3, 3, -1,
				0, 3, -6, 3,
				0, 0, 3, -3,
				0, 0, 0, 1
			);
		public static readonly Matrix inverseCubicBezier = new Matrix (4);

		/// <summary>
		/// Gives a rows-by-4 coefficient matrix. Multiplying it by Bezier(t) gives the curve point.
		/// At t = 0 that selects the first column, which is v0.
		/// </summary>
		public static Matrix BezierProduct (Vector2 v0, Vector2 v1, Vector2 v2, Vector2 v3) =>
			new Matrix (new float[, ]
			{
					{ v0.x, v1.x, v2.x, v3.x },
					{ v0.y, v1.y, v2.y, v3.y }
			}) * Matrix.cubicBezier;

		public static Matrix BezierProduct (Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3) =>
			new Matrix (new float[, ]
			{
					{ v0.x, v1.x, v2.x, v3.x },
					{ v0.y, v1.y, v2.y, v3.y },
					{ v0.z, v1.z, v2.z, v3.z }
			}) * Matrix.cubicBezier;

		public static Matrix BezierProduct (Vector4 v0, Vector4 v1, Vector4 v2, Vector4 v3) =>
			new Matrix (new float[, ]
			{
					{ v0.x, v1.x, v2.x, v3.x },
					{ v0.y, v1.y, v2.y, v3.y },
					{ v0.z, v1.z, v2.z, v3.z },
					{ v0.w, v1.w, v2.w, v3.w }
			}) * Matrix.cubicBezier;

		// I am using Vector4 as there is really no builtin
		// concept of a Vector1, so it is cheap and dirty to use
		// the 4 length vector.
		public static Vector4 Bezier (float t) {
			// For example, t = 0.5 gives (1, 0.5, 0.25, 0.125). The order must match the columns
			// of cubicBezier.
			float t2 = t * t;
			return new Vector4 (1, t, t2, t2 * t);
		}

		public static Vector3 BezierTangent (Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, float t) {
			// This is the derivative of the Bernstein form. At t = 0 it is 3(v1 - v0), and at t =
			// 1 it is 3(v3 - v2).
			float _1t = 1 - t, _1t2 = _1t * _1t, t2 = t * t;
			return -3 * _1t2 * v0 +
				(3 * _1t2 - 6 * t * _1t) * v1 +
				(6 * t * _1t - 3 * t2) * v2 +
				3 * t2 * v3;
		}

		/// <summary>
		/// Only the first four items are read; any further items are ignored.
		/// </summary>
		public static Vector3 BezierTangent (IEnumerable <Vector3> enumerableVectors, float t) {
			var enumerator = enumerableVectors.GetEnumerator ();
			enumerator.MoveNext ();
			Vector3 v0 = enumerator.Current;
			enumerator.MoveNext ();
			Vector3 v1 = enumerator.Current;
			enumerator.MoveNext ();
			Vector3 v2 = enumerator.Current;
			enumerator.MoveNext ();
			Vector3 v3 = enumerator.Current;
			return BezierTangent (v0, v1, v2, v3, t);
		}

		/// <summary>
		/// Sums straight chords over steps equal slices of t, so the result never exceeds the true
		/// arc length. A steps of zero or less returns 0. The product needs 4 columns. With 2 rows
		/// z counts as 0, and with 4 rows w is ignored.
		/// </summary>
		public static float PathLength (Matrix bezierProduct, int steps = BEZIER_STEPS) {
			Vector3 prev = (Vector3) (bezierProduct * Bezier (0));

			float totalDistance = 0;

			for (int i = 1; i <= steps; i++) {
				// The float cast prevents integer division, which would give t = 0 for every i
				// below steps.
				Vector3 current = (Vector3) (bezierProduct * Bezier (i / (float) steps));
				totalDistance += Vector3.Distance (prev, current);
				prev = current;
			}

			return totalDistance;
		}

		/// <summary>
		/// The result is left.M by right.N, and each entry is a dot product of length left.N.
		/// </summary>
		public static Matrix operator * (Matrix left, Matrix right) {
			if (left.N != right.M) {
				throw new ArgumentException ("Matrix-matrix product undefined; the number of columns of the left matrix is unequal to the number of rows in the right matrix.", "left");
			}
			var matrix = new float[left.M, right.N];
			for (int i = 0; i < left.M; i++) {
				for (int j = 0; j < right.N; j++) {
					float sum = 0;
					for (int k = 0; k < left.N; k++) {
						sum += left[i, k] * right[k, j];
					}
					matrix[i, j] = sum;
				}
			}
			return new Matrix (matrix);
		}

		/// <summary>
		/// The vector acts as a column, so the result is left.M by 1.
		/// </summary>
		public static Matrix operator * (Matrix left, Vector2 right) {
			if (left.N != 2) {
				throw new ArgumentException ("Matrix-vector product undefined; the number of columns of the left matrix is unequal to the number of rows in the right vector.", "left");
			}
			return left * (Matrix) right;
		}

		public static Matrix operator * (Matrix left, Vector3 right) {
			if (left.N != 3) {
				throw new ArgumentException ("Matrix-vector product undefined; the number of columns of the left matrix is unequal to the number of rows in the right vector.", "left");
			}
			return left * (Matrix) right;
		}

		public static Matrix operator * (Matrix left, Vector4 right) {
			if (left.N != 4) {
				throw new ArgumentException ("Matrix-vector product undefined; the number of columns of the left matrix is unequal to the number of rows in the right vector.", "left");
			}
			return left * (Matrix) right;
		}

		/// <summary>
		/// Vectors become single-column matrices, which keeps products in the order matrix *
		/// vector.
		/// </summary>
		public static implicit operator Matrix (Vector2 v2) =>
			new Matrix (new float[, ] { { v2.x }, { v2.y } });
		public static implicit operator Matrix (Vector3 v3) =>
			new Matrix (new float[, ] { { v3.x }, { v3.y }, { v3.z } });
		public static implicit operator Matrix (Vector4 v4) =>
			new Matrix (new float[, ] { { v4.x }, { v4.y }, { v4.z }, { v4.w } });

		public static implicit operator Matrix (Vector2Int v2) =>
			new Matrix (new float[, ] { { v2.x }, { v2.y } });
		public static implicit operator Matrix (Vector3Int v3) =>
			new Matrix (new float[, ] { { v3.x }, { v3.y }, { v3.z } });

		public static explicit operator Vector2 (Matrix m) =>
			new Vector2 (m[0, 0], m[1, 0]);
		/// <summary>
		/// Reads column 0 only. A 2-row matrix gives z = 0, while a matrix with fewer than 2 rows
		/// throws IndexOutOfRangeException.
		/// </summary>
		public static explicit operator Vector3 (Matrix m) =>
			new Vector3 (m[0, 0], m[1, 0], m.M > 2 ? m[2, 0] : 0);
		/// <summary>
		/// Needs at least 4 rows.
		/// </summary>
		public static explicit operator Vector4 (Matrix m) =>
			new Vector4 (m[0, 0], m[1, 0], m[2, 0], m[3, 0]);

		/// <summary>
		/// Mathf.RoundToInt sends a halfway value to the even integer, so 2.5 becomes 2.
		/// </summary>
		public static explicit operator Vector2Int (Matrix m) =>
			new Vector2Int (Mathf.RoundToInt (m[0, 0]), Mathf.RoundToInt (m[1, 0]));
		public static explicit operator Vector3Int (Matrix m) =>
			new Vector3Int (Mathf.RoundToInt (m[0, 0]), Mathf.RoundToInt (m[1, 0]), Mathf.RoundToInt (m[2, 0]));
	}

	/// <summary>
	/// This class tests the equality between two floats using an epsilon.
	/// </summary>
	public static class Comparison {
		/// <summary>
		/// Determines whether two floats are equal within an epsilon.
		/// </summary>
		/// <param name="a">The left-hand side float.</param>
		/// <param name="b">The right-hand side float.</param>
		/// <param name="epsilon">The acceptable error between a and b.</param>
		public static bool Equals (float a, float b, float epsilon = 0.01f) {
			// The tolerance is absolute, not relative to size, and a difference of exactly epsilon
			// counts as equal.
			float delta = a - b;
			// NaN fails both comparisons, so NaN never equals anything. The vector overloads apply
			// this test to each component separately.
			return delta <= epsilon && delta >= -epsilon;
		}
		/// <summary>
		/// Determines whether two Vector2 instances are equal where relevant floats are compared
		/// within an epsilon.
		/// </summary>
		/// <param name="a">The left-hand side float.</param>
		/// <param name="b">The right-hand side float.</param>
		/// <param name="epsilon">The acceptable error between a and b.</param>
		public static bool Equals (Vector2 a, Vector2 b, float epsilon = 0.01f) =>
			Comparison.Equals (a.x, b.x, epsilon) &&
			Comparison.Equals (a.y, b.y, epsilon);
		/// <summary>
		/// Determines whether two Vector3 instances are equal where relevant floats are compared
		/// within an epsilon.
		/// </summary>
		/// <param name="a">The left-hand side float.</param>
		/// <param name="b">The right-hand side float.</param>
		/// <param name="epsilon">The acceptable error between a and b.</param>
		public static bool Equals (Vector3 a, Vector3 b, float epsilon = 0.01f) =>
			Comparison.Equals (a.x, b.x, epsilon) &&
			Comparison.Equals (a.y, b.y, epsilon) &&
			Comparison.Equals (a.z, b.z, epsilon);
		/// <summary>
		/// Determines whether two Vector4 instances are equal where relevant floats are compared
		/// within an epsilon.
		/// </summary>
		/// <param name="a">The left-hand side float.</param>
		/// <param name="b">The right-hand side float.</param>
		/// <param name="epsilon">The acceptable error between a and b.</param>
		public static bool Equals (Vector4 a, Vector4 b, float epsilon = 0.01f) =>
			Comparison.Equals (a.x, b.x, epsilon) &&
			Comparison.Equals (a.y, b.y, epsilon) &&
			Comparison.Equals (a.z, b.z, epsilon) &&
			Comparison.Equals (a.w, b.w, epsilon);
	}
}
