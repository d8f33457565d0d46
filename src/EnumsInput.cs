/// <summary>
/// Distinguishes button from axis inputs and declares a parameterless, void-returning callback
/// type.
/// </summary>
public enum InputType { Button, Axis }; 
public delegate void StateVoid();
