/*
 * Declares a public class in the collection status namespace; it has no members.
 */
namespace Baidu.Core.CollectionStatus
{
	public class CollectionDetector
	{
	}
}
