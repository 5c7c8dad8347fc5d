/*
 * Makes a CustomScrollRect come to rest on whole rows after a fling. SnapPrediction reads the
 * vertical velocity and position, predicts where deceleration alone would leave the content,
 * rounds that to the nearest row boundary, and overwrites the velocity with one aimed at that
 * boundary. While snapping, Update stops once the content is within minSnapRange of the target
 * and, while no touch is active, repeats the prediction at most every snapAdaptationTimeRate
 * seconds. Snapping only begins when SnapPrediction is called from outside, since nothing else
 * sets m_isSnapping. Rows, columns and row pitch come from the pooled grid when one is assigned,
 * otherwise from the serialized fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Solutions.InputManager.Scripts;

[RequireComponent(typeof(UnityEngine.UI.CustomScrollRect))]
public class AutoSnapRect : MonoBehaviour
{
    /// <summary>
    /// Refreshed each Update; only its y is replaced before being written back, so horizontal
    /// velocity is kept.
    /// </summary>
    private Vector2 scrollVelocity;

    private float lastDragEndVelocity;
    private float lastDragEndPosition;
    private float predictedDragEndPosition;
    private float currentPosition;
    private float targetSnapPosition;
	
    //inspector fields
    [SerializeField] private PooledGridLayoutGroup gridLayout;
    [SerializeField] private int m_rows;
    [SerializeField] private int m_cols;
    [SerializeField] private float m_elementSizeY;

#region Variables
    CustomScrollRect m_Scroll;
    bool MovementDone = false;
    bool m_isSnapping = false;
    const float minSnapRange = 1;
    const float snapAdaptationTimeRate = 0.5f;
    float lastAdaptationTime;
    public int rows
    {
        get
        {
            // Reading the property also stores the grid's value in the serialized field, so the
            // field follows the grid while one is assigned.
            if (gridLayout)
                return m_rows = Mathf.FloorToInt (gridLayout.cellCountY);
            else
                return m_rows;
        }
    }
    public int cols
    {
        get
        {
            if (gridLayout)
                return m_cols = Mathf.FloorToInt(gridLayout.constraintCount.x);
            else
                return m_cols;
        }
    }

	public float elementSizeY
	{
		get
		{
            // Row pitch is cell height plus vertical spacing, e.g. 100 + 10 = 110.
            if (gridLayout)
			    return m_elementSizeY = gridLayout.cellSize.y + gridLayout.spacing.y;
            else
                return m_elementSizeY;
        }
	}
        
    public bool IsSnapping
    { get { return m_isSnapping; } }

    float m_TargetDistance;
    float m_CurrentPosition;
#endregion

    void Awake()
	{
		m_Scroll = GetComponent<CustomScrollRect>();
	}
    void Start()
	{
		m_rows = rows;
		m_cols = cols;
		m_elementSizeY = elementSizeY;

		// Without a grid, the pitch is measured from child 0 to child cols, the first item of the
		// second row; the count check makes sure that child exists, and the canvas update makes
		// the layout positions current first.
		if (m_Scroll.content.childCount > cols && !gridLayout)
		{
			Canvas.ForceUpdateCanvases();

			var firstChildPos = ((RectTransform) m_Scroll.content.GetChild (0)).anchoredPosition3D.y; //only sees the y value
			var secondRowPos = ((RectTransform)m_Scroll.content.GetChild (cols)).anchoredPosition3D.y;
			m_elementSizeY = Mathf.Abs (secondRowPos - firstChildPos);
		}
    }
    float lastPredictionTime;
    void Update()
	{
        scrollVelocity = m_Scroll.velocity;
		currentPosition = m_Scroll.content.anchoredPosition3D.y;

		if (m_isSnapping)
		{
			if (Mathf.Abs(currentPosition - targetSnapPosition) < minSnapRange)
			{
				m_isSnapping = false;
                return;
            }
            else if (Time.time - lastAdaptationTime > snapAdaptationTimeRate && !InputManager.IsTouching)
            {
                SnapPrediction();
            }
        }
	}

	/// <summary>
	/// done at AfterScrollableListInit
	/// or OnVideoLoad on also other conditions that enable the list (OnPointerUp)
	/// </summary>
	public void SnapPrediction()
    {
        // A pitch near zero would make CalculateTargetPosition divide by zero, and zero rows make
        // the clamp range empty.
        if (Math.Abs(elementSizeY)<0.01|| rows == 0 || cols == 0 || !this.isActiveAndEnabled)
		{
			return;
		}

		m_isSnapping = true;
        
        lastDragEndVelocity = m_Scroll.velocity.y;
        lastDragEndPosition = m_Scroll.content.anchoredPosition3D.y;

		if (Time.time - lastPredictionTime > 1)
		{
			lastPredictionTime = Time.time;
		}

        // Bails out after m_isSnapping was already set, so Update keeps calling this on its
        // interval until the position becomes usable.
        if (lastDragEndPosition < 0 || float.IsNaN(lastDragEndPosition) || float.IsNaN(lastDragEndVelocity) || float.IsNaN(scrollVelocity.y)) //snapping does NOT work under those circumstances!
		{
			return;
		}

        predictedDragEndPosition = PredictFinalDampPosition();
        targetSnapPosition = CalculateTargetPosition(predictedDragEndPosition);
        float reachingVelocity = PredictVelocityToReach(targetSnapPosition, currentPosition);
        // Writes the aimed velocity back, so the scroll rect's own deceleration carries the
        // content to the row.
        scrollVelocity.y = reachingVelocity;
        m_Scroll.velocity = scrollVelocity;
		lastAdaptationTime = Time.time;
    }

	/// <summary>
	/// Simulates where ScrollRect intertia (physics version) would expend towards N seconds in the future
	/// </summary>
	private float PredictFinalDampPosition()
	{
		int frames = 300; // 5 seconds @60fps
		float velocity = lastDragEndVelocity;
		float currentPosition = lastDragEndPosition;

		// The per-frame factor is r = decelerationRate^dt, and displacement over N frames is the
		// geometric sum dt·v·(1−r^N)/(1−r); with a rate of 0.135 at 60 fps, r ≈ 0.967 and r^300 ≈
		// 0, so v = 1000 travels about 508 units.
		float dampEffectPerFrame = Mathf.Pow (Mathf.Pow (m_Scroll.decelerationRate, Time.deltaTime), frames);
		currentPosition += Time.deltaTime * velocity * (1 - dampEffectPerFrame) / (1 - Mathf.Pow (m_Scroll.decelerationRate, Time.deltaTime));
		// Limits the prediction to the range from the top to rows whole row pitches down.
		var maxPos = elementSizeY * rows;
		currentPosition = Mathf.Clamp (currentPosition, 0, maxPos);
		
		return currentPosition;
	}

	/// <summary>
	/// tries to fime which cell pivot is closest to the final position
	/// </summary>
	private float CalculateTargetPosition (float currentScrollPosition)
	{
		// E.g. with pitch 110, position 370 gives 3.36 cells and rounds to 330; position 50 gives
		// 0.45, which rounds below 1 and snaps to 0.
		float normalizedPosition = currentScrollPosition / elementSizeY; //how many cells have passed
		if (Mathf.Round (normalizedPosition) < 1)
			return 0;
		return Mathf.RoundToInt (normalizedPosition) * elementSizeY;
	}

	/// <summary>
	/// basically the opposite of PredictFinalPosition, given a target position and current position it returns the velocity needed to reach that target  
	/// </summary>
	private float PredictVelocityToReach (float desiredPosition, float currentPosition)
	{
		int frames = 100; // about 2seconds @60fps
		float distanceLeft = desiredPosition - currentPosition;

		float sum1 = 1 - Mathf.Pow (m_Scroll.decelerationRate, Time.deltaTime);

		float sum2 = 1 - Mathf.Pow (Mathf.Pow (m_Scroll.decelerationRate, Time.deltaTime), frames);

		// Inverts the same geometric sum over 100 frames: v = d(1−r)/(dt(1−r^100)); with r ≈ 0.967
		// at 60 fps this is about 2.04·d, so 40 units left needs about 82 per second.
		return (distanceLeft * sum1) / (Time.deltaTime * sum2);
	}
}
