/*
 * Two internal labels: __PLAYER is 0 and __ENEMY is 1.
 */
namespace Test
{
	enum test
	{
		__PLAYER=0,
		__ENEMY,
	}
}
