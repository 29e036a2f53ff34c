/*
 * Draws a steering wheel texture in the lower left of the screen and turns touch drags on it into
 * a steering value. Update takes hold of a finger that begins inside the wheel rectangle. While
 * that finger stays down, each change in its angle around the wheel centre is added to wheelAngle,
 * clamped to ±maximumAngle. Once released, the wheel spins back to zero at wheelFreeSpeed degrees
 * per second. The normalized angle is published to returningvalue and
 * VehicleStandardInput.steerInput at the top of Update, before new input is read, so the vehicle
 * gets the previous frame's angle; OnGUI draws the texture rotated by the current angle.
 */
using UnityEngine;

namespace EVP
{
  public class SteeringWheel : MonoBehaviour
  {
    public Texture2D wheelTexture;
    public float maximumAngle = 200.0f;
    public Vector2 deltaPivot = Vector2.zero;
    public float wheelFreeSpeed = 200.0f;

    private float wheelAngle;
    private bool wheelBeingHeld;

    /// <summary>
    /// Kept in GUI coordinates with the origin at the top left, which is why touch y is flipped
    /// before Contains is tested against it.
    /// </summary>
    private Rect wheelPosition;
    /// <summary>
    /// In screen coordinates with the origin at the bottom left, so raw touch positions can be
    /// subtracted from it; Start flips the y of the rect centre to get it.
    /// </summary>
    private Vector2 wheelCenter;
	/// <summary>
	/// Unsigned angle of the holding finger from straight up on the previous frame; only the change
	/// from it is applied to the wheel.
	/// </summary>
	private float wheelTempAngle;

    /// <summary>
    /// fingerId of the finger holding the wheel; it keeps its last value after release and is only
    /// compared while the wheel is held.
    /// </summary>
    private int touchId = -1;

	public static float returningvalue;

    void Start()
    {
      wheelBeingHeld = false;
      //Means it will be at 38% + half of its height(which is larger) therefore it seems to be around 64%.
      wheelPosition = new Rect(Screen.width * 0.0f, Screen.height * 0.62f, (Screen.width + Screen.height) / 7, (Screen.width + Screen.height) / 7);
      wheelCenter = new Vector2(wheelPosition.x + (wheelPosition.width * 0.5f), Screen.height - wheelPosition.y - (wheelPosition.height * 0.5f));
      wheelAngle = 0;
    }

    public float GetAngle()
    {
      // Gives -1..1 because Update clamps wheelAngle to ±maximumAngle; for example, 100 of 200
      // degrees gives 0.5.
      return wheelAngle / maximumAngle;
    }

    void OnGUI()
    {
      Matrix4x4 backup = GUI.matrix;
      GUIUtility.RotateAroundPivot(wheelAngle, wheelPosition.center + deltaPivot);
      GUI.DrawTexture(wheelPosition, wheelTexture);
      GUI.matrix = backup;
    }

    void Update()
    {
	 returningvalue = GetAngle();
	 VehicleStandardInput.steerInput = returningvalue;
      if (wheelBeingHeld)
      {
        Vector2 pointerPosition = Vector2.zero;
        bool touchFound = false;
        foreach (Touch touch in Input.touches)
        {
          if (touch.fingerId == touchId)
          {
            pointerPosition = touch.position;
            touchFound = true;
            if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
            {
              wheelBeingHeld = false;
            }
          }
        }
        // A finger gone from Input.touches without Ended or Canceled lets go of the wheel.
        if (!touchFound)
        {
          wheelBeingHeld = false;
          return;
        }
		// Vector2.Angle is unsigned (0 to 180), so the side of the centre sets the sign below, and
		// a clockwise drag raises wheelAngle on both halves.
		float tempWheelAngle = Vector2.Angle(Vector2.up, pointerPosition - wheelCenter);
		
		
		// Within 20 pixels of the centre the angle swings widely for tiny moves, so those frames
		// only refresh wheelTempAngle.
		if(Vector2.Distance(pointerPosition,wheelCenter) > 20){
			if (pointerPosition.x > wheelCenter.x)
			{
			  wheelAngle += tempWheelAngle - wheelTempAngle;
			}
			else
			{
			  wheelAngle -= tempWheelAngle - wheelTempAngle;
			}
		}
        if (wheelAngle > maximumAngle)
        {
          wheelAngle = maximumAngle;
        }
        else if (wheelAngle < -maximumAngle)
        {
			wheelAngle = -maximumAngle;
        }
        wheelTempAngle = tempWheelAngle;

      }
      else
      {
        foreach (Touch touch in Input.touches)
        {
          if (touch.phase == TouchPhase.Began)
          {
            if (wheelPosition.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
            {
              wheelBeingHeld = true;
              wheelTempAngle = Vector2.Angle(Vector2.up, touch.position - wheelCenter);
              touchId = touch.fingerId;
            }
          }
        }

        if (!Mathf.Approximately(0.0f, wheelAngle))
        {
          // Frame-rate independent: at 200 degrees per second and 60 fps the wheel returns about
          // 3.3 degrees a frame.
          float deltaAngle = wheelFreeSpeed * Time.deltaTime;

          // Snaps to zero instead of overshooting when less than one step remains.
          if (Mathf.Abs(deltaAngle) > Mathf.Abs(wheelAngle))
          {
            wheelAngle = 0.0f;
            return; // Ya lo dejamos
          }

          if (wheelAngle > 0.0f)
          {
            wheelAngle -= deltaAngle;
          }
          else
          {
            wheelAngle += deltaAngle;
          }
        }
      }
    }
  }
}
