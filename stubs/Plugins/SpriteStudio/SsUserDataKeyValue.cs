// Stands in for SpriteStudio's SsUserDataKeyValue: the value of a user-data keyframe (a number and a string).
public class SsUserDataKeyValue : SsAttrValueInterface
{
	public int Num;
	public string String;

	public SsAttrValueInterface Clone()
	{
		return (SsAttrValueInterface)MemberwiseClone();
	}
}
