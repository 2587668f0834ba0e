using System.Collections;
using Microsoft.FSharp.Core;
using PacketData.Model.Ppi;

internal static class HeaderComparison
{
    private static int Compare(bool x, bool y)
    {
        if ((x ? 1 : 0) < (y ? 1 : 0))
            return -1;
        else
            return (x ? 1 : 0) > (y ? 1 : 0) ? 1 : 0;
    }

    private static int Compare(int x, int y)
    {
        if (x < y)
            return -1;
        else
            return x > y ? 1 : 0;
    }

    private static int Compare(uint x, uint y)
    {
        if (x < y)
            return -1;
        else
            return x > y ? 1 : 0;
    }

    private static int Combine(int hash, int value)
    {
        return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
    }

    internal static int CompareFlagsApToAt(Header x, Header y, Unit unit)
    {
        int result = Compare(x.ap, y.ap);
        if (result != 0)
            return result;
        result = Compare(x.aq, y.aq);
        if (result != 0)
            return result;
        result = Compare(x.ar, y.ar);
        if (result != 0)
            return result;
        return Compare(x.at, y.at);
    }

    internal static int CompareFlagsAmToAo(Header x, Header y, Unit unit)
    {
        int result = Compare(x.am, y.am);
        if (result != 0)
            return result;
        result = Compare(x.an, y.an);
        if (result != 0)
            return result;
        result = Compare(x.ao, y.ao);
        if (result != 0)
            return result;
        return CompareFlagsApToAt(x, y, null);
    }

    internal static int CompareAjToAl(Header x, Header y, Unit unit)
    {
        int result = Compare(x.aj, y.aj);
        if (result != 0)
            return result;
        result = Compare(x.ak, y.ak);
        if (result != 0)
            return result;
        result = Compare(x.al, y.al);
        if (result != 0)
            return result;
        return CompareFlagsAmToAo(x, y, null);
    }

    internal static int CompareAgToAi(Header x, Header y, Unit unit)
    {
        int result = Compare(x.ag, y.ag);
        if (result != 0)
            return result;
        result = Compare(x.ah, y.ah);
        if (result != 0)
            return result;
        result = Compare(x.ai, y.ai);
        if (result != 0)
            return result;
        return CompareAjToAl(x, y, null);
    }

    internal static int CompareAdToAf(Header x, Header y, Unit unit)
    {
        int result = Compare(x.ad, y.ad);
        if (result != 0)
            return result;
        result = Compare(x.ae, y.ae);
        if (result != 0)
            return result;
        result = Compare(x.af, y.af);
        if (result != 0)
            return result;
        return CompareAgToAi(x, y, null);
    }

    internal static int CompareFlagsApToAtOrdered(Header x, Header y, Unit unit)
    {
        int result = Compare(x.ap, y.ap);
        if (result != 0)
            return result;
        result = Compare(x.aq, y.aq);
        if (result != 0)
            return result;
        result = Compare(x.ar, y.ar);
        if (result != 0)
            return result;
        return Compare(x.at, y.at);
    }

    internal static int CompareFlagsAmToAoOrdered(Header x, Header y, int previous, Unit unit)
    {
        if (previous > 0)
            return previous;
        int result = Compare(x.am, y.am);
        if (result != 0)
            return result;
        result = Compare(x.an, y.an);
        if (result != 0)
            return result;
        result = Compare(x.ao, y.ao);
        if (result != 0)
            return result;
        return CompareFlagsApToAtOrdered(x, y, null);
    }

    internal static int CompareAiToAl(Header x, Header y, Unit unit)
    {
        int result = Compare(x.ai, y.ai);
        if (result != 0)
            return result;
        result = Compare(x.aj, y.aj);
        if (result != 0)
            return result;
        result = Compare(x.ak, y.ak);
        if (result != 0)
            return result;
        result = Compare(x.al, y.al);
        if (result < 0)
            return result;
        return CompareFlagsAmToAoOrdered(x, y, result, null);
    }

    internal static int CompareAfToAh(Header x, Header y, int previous, Unit unit)
    {
        if (previous > 0)
            return previous;
        int result = Compare(x.af, y.af);
        if (result != 0)
            return result;
        result = Compare(x.ag, y.ag);
        if (result != 0)
            return result;
        result = Compare(x.ah, y.ah);
        if (result != 0)
            return result;
        return CompareAiToAl(x, y, null);
    }

    internal static int CompareAbToAe(Header x, Header y, Unit unit)
    {
        int result = Compare(x.ab, y.ab);
        if (result != 0)
            return result;
        result = Compare(x.ac, y.ac);
        if (result != 0)
            return result;
        result = Compare(x.ad, y.ad);
        if (result != 0)
            return result;
        result = Compare(x.ae, y.ae);
        if (result < 0)
            return result;
        return CompareAfToAh(x, y, result, null);
    }

    internal static int ComputeHeaderHash(IEqualityComparer comparer, Header obj, Unit unit)
    {
        int hash = 0;
        hash = Combine(hash, obj.at ? 1 : 0);
        hash = Combine(hash, obj.ar ? 1 : 0);
        hash = Combine(hash, obj.aq ? 1 : 0);
        hash = Combine(hash, obj.ap ? 1 : 0);
        hash = Combine(hash, obj.ao ? 1 : 0);
        hash = Combine(hash, obj.an ? 1 : 0);
        hash = Combine(hash, obj.am ? 1 : 0);
        hash = Combine(hash, obj.al ? 1 : 0);
        hash = Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<short>(comparer, obj.ak));
        hash = Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<short>(comparer, obj.aj));
        hash = Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comparer, obj.ai));
        hash = Combine(hash, obj.ah);
        hash = Combine(hash, obj.ag ? 1 : 0);
        hash = Combine(hash, obj.af ? 1 : 0);
        hash = Combine(hash, (int)obj.ae);
        hash = Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comparer, obj.ad));
        hash = Combine(hash, obj.ac ? 1 : 0);
        hash = Combine(hash, obj.ab);
        return hash;
    }

    internal static bool EqualFlagsAkToAt(Header x, Header y, Unit unit)
    {
        if ((x.ak != y.ak) ||
            (x.al != y.al) ||
            (x.am != y.am) ||
            (x.an != y.an) ||
            (x.ao != y.ao) ||
            (x.ap != y.ap) ||
            (x.aq != y.aq) ||
            (x.ar != y.ar))
            return false;
        else
            return x.at == y.at;
    }

    internal static bool EqualFieldsAbToAj(Header x, Header y, Unit unit)
    {
        if ((x.ab != y.ab) ||
            (x.ac != y.ac) ||
            (x.ad != y.ad) ||
            (x.ae != y.ae) ||
            (x.af != y.af) ||
            (x.ag != y.ag) ||
            (x.ah != y.ah) ||
            (x.ai != y.ai) ||
            (x.aj != y.aj))
            return false;
        else
            return EqualFlagsAkToAt(x, y, null);
    }

    internal static bool EqualFieldsAjToAt(Header x, Header y, Unit unit)
    {
        if ((x.aj != y.aj) ||
            (x.ak != y.ak) ||
            (x.al != y.al) ||
            (x.am != y.am) ||
            (x.an != y.an) ||
            (x.ao != y.ao) ||
            (x.ap != y.ap) ||
            (x.aq != y.aq) ||
            (x.ar != y.ar))
            return false;
        else
            return x.at == y.at;
    }
}
