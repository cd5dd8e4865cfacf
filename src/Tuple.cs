using System.Collections.Generic;

/// <summary>
/// The game's own pair. Unlike System.Tuple its second item can be changed (SetSecond). Two pairs
/// with equal items are equal and hash alike, so a pair can key a Dictionary (PatchManager keys
/// weapon physics by name and level).
/// </summary>
public class Tuple<T1, T2>
{
    public T1 Item1;
    public T2 Item2;

    public Tuple(T1 item1, T2 item2)
    {
        Item1 = item1;
        Item2 = item2;
    }

    public void SetSecond(T2 item2)
    {
        Item2 = item2;
    }

    public override bool Equals(object obj)
    {
        Tuple<T1, T2> other = obj as Tuple<T1, T2>;
        return other != null && EqualityComparer<T1>.Default.Equals(Item1, other.Item1) && EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
    }

    public override int GetHashCode()
    {
        return EqualityComparer<T1>.Default.GetHashCode(Item1) * 31 + EqualityComparer<T2>.Default.GetHashCode(Item2);
    }
}
