/*
 * Four-part version number with comparisons. FromString turns every run of non-digit characters
 * into a dot, splits the text and parses the numbers into the params constructor, which fills
 * missing parts with 0. NewerThan and OlderThan compare part by part through chained overloads
 * that rely on the partial Equals overloads, and the operators delegate to them.
 */
using System;
using System.Text.RegularExpressions;

public struct Version
{
    public readonly int major;
    public readonly int minor;
    public readonly int build;
    public readonly int revision;

    /// <summary>
    /// Elements beyond the fourth are ignored, and an empty array gives 0.0.0.0.
    /// </summary>
    public Version(params int[] version)
    {
        var length = version.Length;
        this.major = length >= 1 ? version[0] : 0;
        this.minor = length >= 2 ? version[1] : 0;
        this.build = length >= 3 ? version[2] : 0;
        this.revision = length >= 4 ? version[3] : 0;
    }

    static char[] separators = new[] { '.', ',', 'f' };
    public static Version FromString(string versionString)
    {
        // convert to regex and process
        Regex nonDigits = new Regex("[^0-9]+");
        // For example, "v1.2-3" becomes ".1.2.3", and the empty leading entry is dropped when it
        // is split below.
        var stringo = nonDigits.Replace(versionString, ".");
        // int.Parse throws on a run of digits too large for an int, and text with no digits at all
        // yields 0.0.0.0.
        var version = Array.ConvertAll(stringo.Split(separators, StringSplitOptions.RemoveEmptyEntries), int.Parse);
        
        return new Version(version);
    }

    public bool NewerThan(int major)
    {
        return this.major > major;
    }

    public bool NewerThan(int major, int minor)
    {
        // A later part decides only when all earlier parts are equal: 2.5 against (2, 3) has an
        // equal major, and 5 > 3 gives true.
        return NewerThan(major) || (Equals(major) && this.minor > minor);
    }

    public bool NewerThan(int major, int minor, int build)
    {
        return NewerThan(major, minor) || (Equals(major, minor) && this.build > build);
    }

    public bool NewerThan(int major, int minor, int build, int revision)
    {
        return NewerThan(major, minor, build) || (Equals(major, minor, build) && this.revision > revision);
    }

    public bool NewerThan(Version v)
    {
        return NewerThan(v.major, v.minor, v.build, v.revision);
    }
    
    public bool OlderThan(int major)
    {
        return this.major < major;
    }

    public bool OlderThan(int major, int minor)
    {
        return OlderThan(major) || (Equals(major) && this.minor < minor);
    }

    public bool OlderThan(int major, int minor, int build)
    {
        return OlderThan(major, minor) || (Equals(major, minor) && this.build < build);
    }

    public bool OlderThan(int major, int minor, int build, int revision)
    {
        return OlderThan(major, minor, build) || (Equals(major, minor, build) && this.revision < revision);
    }

    public bool OlderThan(Version v)
    {
        return OlderThan(v.major, v.minor, v.build, v.revision);
    }

    public bool Equals(int major)
    {
        return this.major == major;
    }

    public bool Equals(int major, int minor)
    {
        return Equals(major) && this.minor == minor;
    }

    public bool Equals(int major, int minor, int build)
    {
        return Equals(major, minor) && this.build == build;
    }

    public bool Equals(int major, int minor, int build, int revision)
    {
        return Equals(major, minor, build) && this.revision == revision;
    }

    public bool Equals(Version v)
    {
        return this.major == v.major && this.minor == v.minor && this.build == v.build && this.revision == v.revision;
    }

    public override bool Equals(object obj)
    {
        return obj is Version && this.Equals((Version)obj);
    }

    public override int GetHashCode()
    {
        return this.GetType().GetHashCode() ^ major ^ minor ^ build ^ revision;
    }

    public override string ToString()
    {
        return string.Format("Version ({0}.{1}.{2}.{3})", major, minor, build, revision);
    }

    public static bool operator ==(Version a, Version b)
    {
        // Version is a struct, so each argument is boxed on its own here and neither check
        // matches; the result comes from Equals.
        if (ReferenceEquals(a, b))
            return true;

        if ((object)a == null || (object)b == null)
            return false;

        return a.Equals(b);
    }

    public static bool operator !=(Version a, Version b)
    {
        return !(a == b);
    }

    public static bool operator <(Version a, Version b)
    {
        return a.OlderThan(b);
    }

    public static bool operator <=(Version a, Version b)
    {
        return a < b || a == b;
    }

    public static bool operator >(Version a, Version b)
    {
        return a.NewerThan(b);
    }

    public static bool operator >=(Version a, Version b)
    {
        return a > b || a == b;
    }
}
