/*
 * Serializable data types that name a spline and a travel direction; the subclass adds a current
 * parameter on that spline. Constructors that are not given a direction default it to Forwards.
 */
using System;
using UnityEngine;

[Serializable]
public class BranchingSplinePath {
	public enum Direction {Forwards, Backwards};

	public Spline spline;	//путь
	public Direction direction;

	protected BranchingSplinePath () {
		spline = null;
		direction = Direction.Forwards;
	}

	public BranchingSplinePath (Spline spline) {
		this.spline = spline;
		this.direction = Direction.Forwards;
	}

	public BranchingSplinePath (Spline spline, Direction direction) {
		this.spline = spline;
		this.direction = direction;
	}
}

[Serializable]
public class BranchingSplineParameter : BranchingSplinePath {
	public float parameter;	//тек точка

	public BranchingSplineParameter () {
		spline = null;
		parameter = 0f;
		direction = Direction.Forwards;
	}

	public BranchingSplineParameter (Spline spline, float parameter) {
		this.spline = spline;
		this.parameter = parameter;
		direction = Direction.Forwards;
	}

	public BranchingSplineParameter (Spline spline, float parameter, bool forward) {
		this.spline = spline;
		this.parameter = parameter;
		// True maps to Forwards and false to Backwards, so Forward returns the same bool this
		// overload was given.
		direction = (forward? Direction.Forwards: Direction.Backwards);
	}

	public bool Forward {
		get { return direction == Direction.Forwards; }
	}
}
