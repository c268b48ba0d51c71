using System;

namespace GameEntities
{
	/// <summary>
	/// How an HOCollected moves along its MapCurve (HOCollected.MoveOnPath). MoveTime is the time on
	/// the curve; each tick of the entity's timer moves it on by the tick. The levels name the same
	/// move in different words: the names of one move share its value.
	/// </summary>
	public enum MoveTypes
	{
		/// <summary>Not moving.</summary>
		None = 0,

		/// <summary>
		/// Once along the curve to its end, then TrackFinished; started at the end of the curve it
		/// starts again from the beginning.
		/// </summary>
		OnePass = 1,
		Default = OnePass,
		Move = OnePass,
		Path = OnePass,
		PATH = OnePass,
		OneTime = OnePass,
		MoveOnce = OnePass,
		OneDirection = OnePass,
		PositiveDirection = OnePass,
		ToEnd = OnePass,
		FollowPath = OnePass,
		FollowPoints = OnePass,
		PathEntityMove = OnePass,
		PathAnimTime = OnePass,
		OnePublicPath = OnePass,
		TrackDirection = OnePass,
		straight_line = OnePass,
		Player = OnePass,
		SetPathcam1 = OnePass,
		CircularOnce = OnePass,
		/// <summary>Once to the end of the curve and it stays there (a looping object is sent off its loop).</summary>
		Stop = OnePass,

		/// <summary>
		/// Once back along the curve to its beginning, then TrackFinished; started at the beginning
		/// it starts from the end.
		/// </summary>
		BackWay = 2,
		MoveOut = BackWay,
		Curve = BackWay,
		PlayerInversed = BackWay,
		CircularTwice = BackWay,

		/// <summary>Round and round the curve: at each end TrackFinished, then again from the beginning.</summary>
		Loop = 3,
		Cyclic = Loop,
		Cycled = Loop,
		MoveLoop = Loop,

		/// <summary>To the end of the curve and back, on and on: TrackFinished at either end.</summary>
		pathsForwardAndBackward = 4,
		OneDirectionLoop = pathsForwardAndBackward,

		/// <summary>
		/// Once along the curve, taken from where the object stands: it moves by the curve's offsets
		/// from its first point.
		/// </summary>
		Relative = 5,
		OneLocalPath = Relative,

		/// <summary>Once along the curve at an even speed (the curve's length over its time), whatever the times of its points.</summary>
		PathAnimDist = 6,

		/// <summary>Once along the curve, from rest, faster and faster: it reaches the end at the curve's end time.</summary>
		Accelerated = 7,

		/// <summary>Once along the curve from its beginning, wherever MoveTime stood.</summary>
		fromNullToZero = 8,
	}

	/// <summary>How an HOCollected turns while it moves along its MapCurve (HOCollected.RotateOnPath).</summary>
	public enum RotateTypes
	{
		/// <summary>It keeps its rotation.</summary>
		None = 0,

		/// <summary>It faces the way it moves (its X axis along the move, Z up).</summary>
		FollowPath = 1,
		Enable = FollowPath,
		Track = FollowPath,
		CurveMesh = FollowPath,

		/// <summary>It takes the rotation of the curve, interpolated between the curve's points.</summary>
		FollowPathAndInterpolate = 2,

		/// <summary>The rotation of the curve going forward, turned round (about Z) going back.</summary>
		pathForwardAndBackward = 3,
	}
}
