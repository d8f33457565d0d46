/// <summary>
/// Remappable actions: the buttons count from 1 so they index buttonMapping and leave slot 0
/// undefined; the axes follow them, so an axis less InputRemap's nonAxis (8) is its axis slot.
/// </summary>
public enum ActionType { Fire = 1, Zap, Ignition, Pause, Focus, ZapBack, Lock, Zoom, Pitch, Yaw, Roll, Throttle };
