/*
 * Defines Level, which holds only a private Name property.
 */
namespace Chester2
{
	public class Level
	{
		string Name { get; set; }

	}
}
