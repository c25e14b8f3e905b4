// Replacement for Gamelogic.Grids: path finding (A*) and cost-limited range search over a grid.
using System;
using System.Collections.Generic;

namespace Gamelogic.Grids
{
	public static class Algorithms
	{
		// Least-cost path from start to goal, both ends included; null when there is none.
		// A point can be entered only when isAccessible(its cell) is true (the start is not tested).
		public static IEnumerable<TPoint> AStar<TCell, TPoint>(
			IGrid<TCell, TPoint> grid, TPoint start, TPoint goal,
			Func<TPoint, TPoint, float> heuristicCostEstimate,
			Func<TCell, bool> isAccessible,
			Func<TPoint, TPoint, float> neighborToNeighborCost)
		{
			if (!grid.Contains(start) || !grid.Contains(goal)) return null;
			var comparer = EqualityComparer<TPoint>.Default;

			var costSoFar = new Dictionary<TPoint, float>();
			var cameFrom = new Dictionary<TPoint, TPoint>();
			var closed = new HashSet<TPoint>();
			var open = new Frontier<TPoint>();
			costSoFar[start] = 0f;
			open.Push(start, heuristicCostEstimate(start, goal));

			while (open.Count > 0)
			{
				TPoint current = open.Pop();
				if (closed.Contains(current)) continue;
				if (comparer.Equals(current, goal)) return BuildPath(cameFrom, start, goal, comparer);
				closed.Add(current);

				float g = costSoFar[current];
				foreach (var next in grid.GetNeighbors(current))
				{
					if (closed.Contains(next) || !isAccessible(grid[next])) continue;
					float cost = g + neighborToNeighborCost(current, next);
					float known;
					if (costSoFar.TryGetValue(next, out known) && known <= cost) continue;
					costSoFar[next] = cost;
					cameFrom[next] = current;
					open.Push(next, cost + heuristicCostEstimate(next, goal));
				}
			}
			return null;
		}

		// Every point reachable from start with a total cost of at most range, mapped to its least
		// total cost (the start costs 0). A point can be entered only when isAccessible(its cell).
		public static Dictionary<TPoint, float> GetPointsInRangeCost<TCell, TPoint>(
			IGrid<TCell, TPoint> grid, TPoint start,
			Func<TCell, bool> isAccessible,
			Func<TPoint, TPoint, float> getCellMoveCost,
			float range)
		{
			var result = new Dictionary<TPoint, float>();
			if (!grid.Contains(start)) return result;

			var best = new Dictionary<TPoint, float>();
			var open = new Frontier<TPoint>();
			best[start] = 0f;
			open.Push(start, 0f);
			while (open.Count > 0)
			{
				float cost;
				TPoint current = open.Pop(out cost);
				if (result.ContainsKey(current)) continue;
				result[current] = cost;

				foreach (var next in grid.GetNeighbors(current))
				{
					if (result.ContainsKey(next) || !isAccessible(grid[next])) continue;
					float nextCost = cost + getCellMoveCost(current, next);
					if (nextCost > range) continue;
					float known;
					if (best.TryGetValue(next, out known) && known <= nextCost) continue;
					best[next] = nextCost;
					open.Push(next, nextCost);
				}
			}
			return result;
		}

		static List<TPoint> BuildPath<TPoint>(Dictionary<TPoint, TPoint> cameFrom, TPoint start, TPoint goal, EqualityComparer<TPoint> comparer)
		{
			var path = new List<TPoint>();
			TPoint p = goal;
			path.Add(p);
			while (!comparer.Equals(p, start))
			{
				p = cameFrom[p];
				path.Add(p);
			}
			path.Reverse();
			return path;
		}

		// Min-priority queue; equal priorities come out in the order they went in.
		class Frontier<TPoint>
		{
			readonly PriorityQueue<TPoint, (float, long)> queue = new PriorityQueue<TPoint, (float, long)>();
			long order;

			public int Count { get { return queue.Count; } }

			public void Push(TPoint point, float priority)
			{
				queue.Enqueue(point, (priority, order++));
			}

			public TPoint Pop()
			{
				return queue.Dequeue();
			}

			public TPoint Pop(out float priority)
			{
				TPoint point;
				(float, long) key;
				queue.TryDequeue(out point, out key);
				priority = key.Item1;
				return point;
			}
		}
	}
}
