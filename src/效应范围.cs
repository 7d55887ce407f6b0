// The cells around the trigger cell an effect reaches.
public enum 效应范围
{
    十字,
    单格,
    横排,
    全场
}
