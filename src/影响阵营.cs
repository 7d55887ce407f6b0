// Whose cells or player an effect reaches, seen from the effect's owner.
public enum 影响阵营
{
    我方,
    敌方
}
