/// <summary>
/// Nests ScrollItemClick, a void delegate type taking one object.
/// </summary>
public class DelegateDef {
	public delegate void ScrollItemClick(object obj);

	public DelegateDef () {
	}
}
