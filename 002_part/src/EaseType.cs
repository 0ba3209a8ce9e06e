/// <summary>
/// Names four easing modes: none, in, out, and in-out.
/// </summary>
[System.Serializable]
public enum EaseType {
	None = 0,
	In = 1,
	Out = 2,
	InOut = 3,
}
