/*
 * Draws a straight aiming hint with a LineRenderer, placed at an offset from a centre point, whose
 * length grows with a distance ratio. showLine and hideLine toggle it through the width
 * multiplier.
 */
using UnityEngine;

public class HintLineController : MonoBehaviour {

	private Vector3[] mLinePoints;
	private LineRenderer mLineRenderer;

	public float lineLengthMax = 1f;
	public float lineLengthMin = 0.3f;
	public float lineLengthOffset = 1f;
	public int gapCount = 10;

	private bool hintLineShowing;

	void Start () {

		mLineRenderer = this.GetComponent<LineRenderer> ();

		// Holds a start point, gapCount steps and an end point; drawLine needs this array, so it
		// can only run after Start.
		mLinePoints = new Vector3[gapCount + 2];

	}
	
	void Update () {
	}

	public void drawLine(Vector3 directionUnitVector, Vector3 centre, float distanceRatio) {

		float lineLength = getHintLineLength (distanceRatio);

		mLinePoints [0] = centre + directionUnitVector * lineLengthOffset;
		mLinePoints [mLinePoints.Length - 1] = mLinePoints [0] + directionUnitVector * lineLength;

		// With gapCount 10 and length 1 each step is 0.1. The loop reaches the end at index
		// gapCount, so the last two points coincide.
		float gap = lineLength / gapCount;

		for (int i = 1; i <= gapCount; i++) {
			mLinePoints [i] = mLinePoints [i - 1] + directionUnitVector * gap;
		}

		mLineRenderer.positionCount = mLinePoints.Length;
		mLineRenderer.SetPositions (mLinePoints);

		mLineRenderer.sortingLayerName = "catapult";
		mLineRenderer.sortingOrder = 0;

	}

	private float getHintLineLength(float ratio) {
		// The ratio is capped at 1, so the length never exceeds lineLengthMax; with the defaults,
		// a ratio of 0.5 gives 0.3 + 0.7 × 0.5 = 0.65.
		return lineLengthMin + (lineLengthMax - lineLengthMin) * Mathf.Min (1, ratio);
	}

	public void hideLine() {
		// Zero width hides the line but keeps the renderer enabled and its points set.
		mLineRenderer.widthMultiplier = 0;
		hintLineShowing = false;
	}

	public void showLine() {
		mLineRenderer.widthMultiplier = 0.05f;
		hintLineShowing = true;
	}

	public bool isHintLineShowing() {
		return hintLineShowing;
	}
}
