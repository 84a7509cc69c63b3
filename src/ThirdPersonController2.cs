using System;

/// <summary>
/// The same player controller under a second name, for the lighter ThirdPersonNetwork2 sync.
/// </summary>
[Serializable]
public class ThirdPersonController2 : ThirdPersonController
{
}
