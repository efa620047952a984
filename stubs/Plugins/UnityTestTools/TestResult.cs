// Stands in for Unity Test Tools' UnityTest.TestResult and UnityTest.TestResultState: the game's interfaces only name these types.
namespace UnityTest
{
	public class TestResult
	{
	}

	public enum TestResultState
	{
	}
}
