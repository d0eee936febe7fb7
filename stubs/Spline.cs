// Stand-in for the spline path plugin: a piecewise linear path through points, its parameter t running from 0 to 1 by arc length.
using System;
using UnityEngine;

public class Spline : MonoBehaviour {

	// The path's points in world space, set by the host's level builder.
	public Vector3[] m_points;

	public float Length
	{
		get
		{
			float length = 0;

			for(int pointIter = 0; m_points != null && pointIter < m_points.Length - 1; ++pointIter)
			{
				length += Vector3.Distance(m_points[pointIter], m_points[pointIter + 1]);
			}

			return length;
		}
	}

	public Vector3 GetPositionOnSpline(float t)
	{
		float fraction;
		int segment = FindSegment(t, out fraction);

		if(segment < 0) return (m_points != null && m_points.Length > 0) ? m_points[0] : Vector3.zero;

		return Vector3.Lerp(m_points[segment], m_points[segment + 1], fraction);
	}

	public Quaternion GetOrientationOnSpline(float t)
	{
		float fraction;
		int segment = FindSegment(t, out fraction);

		if(segment < 0) return Quaternion.identity;

		return Quaternion.LookRotation(m_points[segment + 1] - m_points[segment]);
	}

	public float GetClosestPoint(Vector3 point, int iterations)
	{
		float length = Length;

		if(length <= 0) return 0;

		float bestDistance = float.MaxValue;
		float bestArc = 0;
		float arcStart = 0;

		for(int pointIter = 0; pointIter < m_points.Length - 1; ++pointIter)
		{
			Vector3 start = m_points[pointIter];
			Vector3 direction = m_points[pointIter + 1] - start;
			float segmentLength = direction.magnitude;

			if(segmentLength <= 0) continue;

			// Projects the point onto the segment, clamped to its ends.
			float fraction = Math.Clamp(Vector3.Dot(point - start, direction) / Vector3.Dot(direction, direction), 0.0f, 1.0f);
			Vector3 offset = point - (start + direction * fraction);
			float distance = Vector3.Dot(offset, offset);

			if(distance < bestDistance)
			{
				bestDistance = distance;
				bestArc = arcStart + fraction * segmentLength;
			}

			arcStart += segmentLength;
		}

		return Math.Clamp(bestArc / length, 0.0f, 1.0f);
	}

	// Returns the index of the segment holding t, skipping segments of no length, or -1 if the path has none.
	private int FindSegment(float t, out float fraction)
	{
		float distance = Math.Clamp(t, 0.0f, 1.0f) * Length;
		int lastSegment = -1;

		fraction = 0;

		for(int pointIter = 0; m_points != null && pointIter < m_points.Length - 1; ++pointIter)
		{
			float segmentLength = Vector3.Distance(m_points[pointIter], m_points[pointIter + 1]);

			if(segmentLength <= 0) continue;

			lastSegment = pointIter;

			if(distance <= segmentLength)
			{
				fraction = distance / segmentLength;
				return pointIter;
			}

			distance -= segmentLength;
		}

		fraction = 1;
		return lastSegment;
	}
}
