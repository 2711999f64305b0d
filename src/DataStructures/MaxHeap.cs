using System;
using System.Collections.Generic;

namespace DataStructures {
	/// <summary>
	/// A binary heap whose top is the greatest item by the comparison
	/// it is given; used as the open list of A* pathfinding.
	/// </summary>
	public class MaxHeap<T> {
		/// <summary>
		/// The items in heap order: each is no greater than its parent.
		/// </summary>
		private readonly List <T> items;

		private readonly Func <T, T, int> compare;

		/// <summary>
		/// Initializes an empty heap ordered by the comparison.
		/// </summary>
		/// <param name="compare">Greater than zero where the left item is the greater.</param>
		public MaxHeap (Func <T, T, int> compare) {
			this.items = new List <T> ();
			this.compare = compare;
		}

		/// <summary>
		/// The number of items in the heap.
		/// </summary>
		public int Size { get => this.items.Count; }

		/// <summary>
		/// Adds an item to the heap.
		/// </summary>
		public void Add (T item) {
			this.items.Add (item);
			this.SiftUp (this.items.Count - 1);
		}

		/// <summary>
		/// Takes the greatest item off the heap and returns it.
		/// </summary>
		public T Poll () {
			if (this.items.Count == 0) {
				throw new InvalidOperationException ("The heap is empty.");
			}
			T top = this.items[0];
			this.RemoveAt (0);
			return top;
		}

		/// <summary>
		/// Whether an item equal to the given one is in the heap.
		/// </summary>
		public bool Contains (T item) => this.items.Contains (item);

		/// <summary>
		/// Takes the item equal to the given one out of the heap.
		/// </summary>
		public void Del (T item) {
			int index = this.items.IndexOf (item);
			if (index >= 0) {
				this.RemoveAt (index);
			}
		}

		/// <summary>
		/// Puts the last item in the place of the removed one and restores the heap order.
		/// </summary>
		private void RemoveAt (int index) {
			int last = this.items.Count - 1;
			this.items[index] = this.items[last];
			this.items.RemoveAt (last);
			if (index < last) {
				this.SiftUp (index);
				this.SiftDown (index);
			}
		}

		private void SiftUp (int index) {
			while (index > 0 && this.compare (this.items[index], this.items[(index - 1) / 2]) > 0) {
				this.Swap (index, (index - 1) / 2);
				index = (index - 1) / 2;
			}
		}

		private void SiftDown (int index) {
			while (true) {
				int greatest = index;
				foreach (int child in new[] { 2 * index + 1, 2 * index + 2 }) {
					if (child < this.items.Count && this.compare (this.items[child], this.items[greatest]) > 0) {
						greatest = child;
					}
				}
				if (greatest == index) {
					return;
				}
				this.Swap (index, greatest);
				index = greatest;
			}
		}

		private void Swap (int i, int j) {
			(this.items[i], this.items[j]) = (this.items[j], this.items[i]);
		}
	}
}
