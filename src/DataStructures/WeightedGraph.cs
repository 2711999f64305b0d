using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Float = System.Single;

namespace DataStructures {
	/// <summary>
	/// A network of items in which each connection between two nodes
	/// of the graph is not uniform. Some connections allow for faster
	/// or slower movement and this is reflected in the variable weights
	/// associated with the connections. This data type is commonly used
	/// for complicated pathfinding, as in world map type transportation
	/// stuff.
	/// </summary>
	public class WeightedGraph<T, ConnectionData> : IEnumerable<T> {
		/// <summary>
		/// A collection of the T data unique identifiers
		/// and their accomanying Node object.
		/// </summary>
		internal readonly Dictionary <T, Node> back;

		/// <summary>
		/// Initializes an empty WeightedGraph so that the Generic data
		/// type is retained in member functions.
		/// </summary>
		public WeightedGraph () {
			// The default equality of T decides node identity, so T's Equals and GetHashCode must
			// agree and stay stable.
			this.back = new Dictionary <T, Node> ();
		}

		/// <summary>
		/// Returns the weight between two nodes in the grapn.
		/// </summary>
		/// <param name="from">The unique identifier of one data type.</param>
		/// <param name="to">The unique identifier of another data type.</param>
		/// <returns></returns>
		public Float Weight (T from, T to) {
			// An unknown from throws KeyNotFoundException from the indexer, not ArgumentException.
			// Pair never removes duplicate edges, so the first edge added to that target wins.
			if (!this[from].neighbors.Exists (x => EqualityComparer<T>.Default.Equals (x.Item2.datum, to))) {
				throw new ArgumentException ("A pairing between from and to was not found.", "from");
			}
			return this[from].neighbors.Find (x => EqualityComparer<T>.Default.Equals (x.Item2.datum, to)).Item1;
		}

		/// <summary>
		/// Returns the data connection between two nodes in the grapn.
		/// </summary>
		/// <param name="from">The unique identifier of one data type.</param>
		/// <param name="to">The unique identifier of another data type.</param>
		/// <returns></returns>
		public ConnectionData Data (T from, T to) {
			// The same lookup rules as Weight apply.
			if (!this[from].neighbors.Exists (x => EqualityComparer<T>.Default.Equals (x.Item2.datum, to))) {
				throw new ArgumentException ("A pairing between from and to was not found.", "from");
			}
			return this[from].neighbors.Find (x => EqualityComparer<T>.Default.Equals (x.Item2.datum, to)).Item3;
		}

		/// <summary>
		/// Returns a tuple containing the weight and the user-defined
		/// data between the two input data members.
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public (Float weight, ConnectionData data) All (T from, T to) {
			// The same lookup rules as Weight apply.
			if (!this[from].neighbors.Exists (x => EqualityComparer<T>.Default.Equals (x.Item2.datum, to))) {
				throw new ArgumentException ("A pairing between from and to was not found.", "from");
			}
			var (w, _, d) = this[from].neighbors.Find (x => EqualityComparer<T>.Default.Equals (x.Item2.datum, to));
			return (w, d);
		}

		/// <summary>
		/// Returns the specified Node in the back dictionary.
		/// </summary>
		/// <param name="datum">The unique identifier of the data member.</param>
		internal Node this[T datum] {
			get {
				// An unknown datum throws KeyNotFoundException, and Pair and AStarPath rely on
				// catching it.
				return this.back[datum];
			}
		}

		/// <summary>
		/// Adds a unique data member to the graph; throws an error otherwise.
		/// </summary>
		/// <param name="datum">Unique data type; must support copy construction.</param>
		public void Add (T datum) {
			this.Add (datum, out _);
		}

		/// <summary>
		/// Adds a unique data member to the graph; throws an error otherwise.
		/// Returns the node associated with the added datum.
		/// </summary>
		/// <param name="datum">The unique identifier of a data member.</param>
		/// <param name="datumNode">The stored Node object associated with the unique identifier.</param>
		private void Add (T datum, out Node datumNode) {
			// For a value type T this comparison is always false.
			if (datum == null) {
				throw new ArgumentNullException ("This WeightedGraph does not support null data");
			}
			datumNode = new Node (datum);
			// Dictionary.Add throws ArgumentException on a duplicate datum.
			this.back.Add (datum, datumNode);
		}

		/// <summary>
		/// Connects the two unique identifiers in the graph with the weight of the edge.
		/// </summary>
		/// <param name="from">A unique identifier in the graph.</param>
		/// <param name="to">Another unique identifier in the graph.</param>
		/// <param name="weight">The weight of the connection between the data members.</param>
		/// <param name="data">User defined data between the data members.</param>
		public void Pair (T from, T to, Float weight, ConnectionData data) {
			this.Pair (from, to, weight, data, out _, out _);
		}

		/// <summary>
		/// Connects the two unique identifiers in the graph with the weight of the edge.
		/// New data members are added to the graph if they are not yet present.
		/// </summary>
		/// <param name="from">A unique identifier in the graph.</param>
		/// <param name="to">Another unique identifier in the graph.</param>
		/// <param name="weight">The weight of the connection between the data members.</param>
		/// <param name="data">User defined data between the data members</param>
		/// <param name="fromNode">The node associated with the from datum.</param>
		/// <param name="toNode">The node associated with the to datum.</param>
		private void Pair (T from, T to, Float weight, ConnectionData data, out Node fromNode, out Node toNode) {
			// Missing endpoints are created, from before to. An equal from and to gives a
			// self-loop on one node.
			try {
				fromNode = this[from];
			} catch (KeyNotFoundException) {
				this.Add (from, out fromNode);
			}
			try {
				toNode = this[to];
			} catch (KeyNotFoundException) {
				this.Add (to, out toNode);
			}

			// Edges are directed and appended without a duplicate check.
			fromNode.neighbors.Add ((weight, toNode, data));
		}

		/// <summary>
		/// Connects the two unique identifiers in the graph with the weight of the edge between them.
		/// Supports different weights in forward and backward calls.
		/// </summary>
		/// <param name="from">A unique identifier in the graph.</param>
		/// <param name="to">Another unique identifier in the graph.</param>
		/// <param name="weightForward">Weight in the direction of from -> to.</param>
		/// <param name="dataForward">User defined data in the direction of from -> to.</param>
		/// <param name="weightBackward">Weight in the direction of to -> from.</param>
		/// <param name="dataBackward">User defined data in the direction of to -> from.</param>
		public void Pair (T from, T to, Float weightForward, ConnectionData dataForward, Float weightBackward, ConnectionData dataBackward) {
			this.Pair (from, to, weightForward, dataForward, out var fromNode, out var toNode);
			// The reverse edge is stored separately, so each direction has its own weight and
			// data.
			toNode.neighbors.Add ((weightBackward, fromNode, dataBackward));
		}

		/// <summary>
		/// Calculates the AStarPath from a given unique identifier to another unique identifier.
		/// </summary>
		/// <param name="from">The unique identifier of the Node to begin the pathfinding.</param>
		/// <param name="to">The unique identifier of the Node to end the pathfinding.</param>
		/// <param name="heuristic">The heuristic estimate of the distance between two nodes.
		/// It is CRITICAL that the function is consistent for performance AND accuracy reasons.</param>
		/// <returns>A linked list of the unique identifiers in the path.</returns>
		internal LinkedList <(T, ConnectionData)> AStarPath (T from, T to, Func <T, T, Float> heuristic) {
			Node start;
			try {
				start = this[from];
			} catch (KeyNotFoundException) {
				throw new ArgumentException ("Could not calculate a path from the input \"from\" parameter; it is not contained within this WeightedGraph.");
			}
			Node end;
			try {
				end = this[to];
			} catch (KeyNotFoundException) {
				throw new ArgumentException ("Could not calculate a path to the input \"to\" parameter; it is not contained within this WeightedGraph.");
			}

			// The comparison is negated so that the smallest SumDist is polled first.
			var open = new MaxHeap <Node> ((a, b) => -a.SumDist.CompareTo (b.SumDist));
			var closed = new LinkedList <Node> ();

			// The heuristic must be set before TrackbackDist, because that setter computes SumDist
			// from the current heuristic. The search state lives on shared nodes, so two searches
			// on one graph at once would overwrite each other.
			start.heuristic = heuristic (start.datum, end.datum);
			start.TrackbackDist = 0;
			// The null node marks the start and ends path reconstruction.
			start.trackback = (null, default);
			open.Add (start);
			while (open.Size > 0) {
				var current = open.Poll ();
				closed.AddFirst (current);
				if (current == end) {
					var returnValue = new LinkedList <(T, ConnectionData)> ();
					// Walks back from the end and prepends each node, so the list runs from start
					// to end. Each datum is paired with the data of the edge to the next entry,
					// and the end gets default. When from equals to, the list has a single entry.
					for (var node = (current, default(ConnectionData)); node.Item1 != null; node = node.Item1.trackback) {
						returnValue.AddFirst ((node.Item1.datum, node.Item2));
					}
					return returnValue;
				}

				foreach (var (weight, next, data) in current.neighbors) {
					Float neighborDist = current.TrackbackDist + weight;
					// The heap is ordered by SumDist, so the node is removed before its distance
					// changes and then added back.
					if (open.Contains (next)) {
						if (neighborDist < next.TrackbackDist) {
							open.Del (next);
							next.TrackbackDist = neighborDist;
							next.trackback = (current, data);
							open.Add (next);
						}
					} else if (!closed.Contains (next)) {
						next.heuristic = heuristic (next.datum, end.datum);
						next.TrackbackDist = neighborDist;
						next.trackback = (current, data);
						open.Add (next);
					}
				}
			}
			// Returned when the end cannot be reached from the start.
			return null;
		}

		/// <summary>
		/// The number of unique datum in the graph.
		/// </summary>
		public int Count { get => this.back.Count; }

		/// <summary>
		/// Allows users to iterate through the graph and retrieve the data stored in each node.
		/// </summary>
		/// <returns></returns>
		public IEnumerator <T> GetEnumerator () {
			// Follows the dictionary's key order, not necessarily the insertion order. Changing
			// the graph while enumerating makes the enumerator throw.
			return this.back.Keys.GetEnumerator ();
		}

		/// <summary>
		/// Allows users to iterate through the graph and retrieve the data stored in each node.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator () {
			return this.GetEnumerator ();
		}

		/// <summary>
		/// Wrapper for a data member and its neighbors. Adds unused A*
		/// fields for use in member functions.
		/// </summary>
		internal class Node {
			/// <summary>
			/// Holds outgoing edges only, and several edges may lead to the same node.
			/// </summary>
			internal readonly List <(Float weight, Node node, ConnectionData data)> neighbors;

			internal readonly T datum;

			/// <summary>
			/// The heuristic weight associated with a particular node.
			/// This number is used in A* pathfinding only and must be greater
			/// than zero.
			/// </summary>
			internal Float heuristic;

			/// <summary>
			/// The backwards transverse distance from hitherto discovered paths.
			/// This number is used in A* pathfinding only.
			/// </summary>
			Float trackbackDist;
			internal Float TrackbackDist {
				get => trackbackDist;
				// SumDist is refreshed on every assignment. For example, heuristic 5 and
				// TrackbackDist 3 give SumDist 8.
				set => this.SumDist = (trackbackDist = value) + heuristic;
			}

			/// <summary>
			/// The combined heuristic and backwards traverse distance;
			/// used in the A* pathfinding member function.
			/// </summary>
			internal Float SumDist { get; private set; }

			/// <summary>
			/// The node whose distance from the start is shorter than
			/// the current node allowing for path tracing in A* pathfinding.
			/// </summary>
			internal (Node node, ConnectionData data) trackback;

			internal Node (T datum) {
				this.neighbors = new List <(Float, Node, ConnectionData)> ();
				this.datum = datum;
			}

			/// <summary>
			/// Equality by datum matches the dictionary keys. The == operator in AStarPath still
			/// compares references.
			/// </summary>
			public override bool Equals (object other) => other is Node && this.datum.Equals (((Node) other).datum);

			public override int GetHashCode () => this.datum.GetHashCode ();
		}
	}
}
