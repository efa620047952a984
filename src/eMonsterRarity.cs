/// <summary>
/// モンスターのレア度 (master_monster の rarity、1 から)
/// </summary>
public enum eMonsterRarity
{
	One = 1,
	Two,
	Three,
	Four,
	Five,
	Six,
	Seven,
}
