// Stand-in of the Game Jolt API: GJTrophy, a trophy as the trophy list gives it.
public class GJTrophy
{
	private readonly uint _id;
	private readonly bool _achieved;

	public GJTrophy(uint id, bool achieved)
	{
		_id = id;
		_achieved = achieved;
	}

	public uint Id
	{
		get { return _id; }
	}

	/// <summary>The stand-in keeps no trophy catalogue, so the title is made from the id.</summary>
	public string Title
	{
		get { return "Trophy " + _id; }
	}

	public bool Achieved
	{
		get { return _achieved; }
	}
}
