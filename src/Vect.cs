/*
 * A serialisable pair of integer coordinates, X under tag 1 and Y under tag 2.
 */
using ProtoBuf;

[ProtoContract]
public class Vect
{
    [ProtoMember(1)]
    public int X;
    [ProtoMember(2)]
    public int Y;

    public Vect()
    {

    }
    public Vect(int x, int y)
    {
        X = x;
        Y = y;
    }
}
