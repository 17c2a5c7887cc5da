/// <summary>
/// Value type holding three text rows, copied on assignment.
/// </summary>
public struct ThreeLiner {
	public string row1;
	public string row2;
	public string row3;
}
