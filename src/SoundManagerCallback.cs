/// <summary>
/// A parameterless callback type for notifications from the sound manager.
/// </summary>
public delegate void SoundManagerCallback();
