/// <summary>
/// Where a traffic vehicle goes once it has covered GameControl.distanceToCover: a lane change to
/// the right or left, straight on, or standing with both indicators blinking.
/// </summary>
public enum CarDirection { Right, Left, Normal, Static }
