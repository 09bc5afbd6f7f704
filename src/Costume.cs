/// <summary>
/// The scene's holder of the costume catalogue.
/// </summary>
public class Costume : ElnovexSingleton<Costume>
{
	public CostumeConfig config;
}
