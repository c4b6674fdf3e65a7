namespace Autodesk.Intent.Kernel
{
    using System;

    /// <summary>
    /// Bit values can be combined into a single change mask; Unknown is -1, which sets every bit,
    /// so test it by equality, not with HasFlag.
    /// </summary>
    [Flags]
    public enum DfUpdate
    {
        AnnotationAdd = 0x200,
        AnnotationChange = 0x100,
        AnnotationDelete = 0x80,
        CommentChange = 1,
        DesignRename = 0x400,
        MixinAdd = 0x40,
        MixinChange = 0x20,
        MixinDelete = 0x10,
        NoChange = 0,
        RuleAdd = 8,
        RuleChange = 4,
        RuleDelete = 2,
        Unknown = -1
    }

    /// <summary>
    /// Independent bits that combine; None (0) matches any HasFlag test, so check for it by
    /// equality.
    /// </summary>
    [Flags]
    public enum RuleFlags
    {
        Cached = 1,
        Canonical = 2,
        Child = 4,
        ChildList = 8,
        Deleted = 0x10,
        Dynamic = 0x20,
        External = 0x40,
        Group = 0x80,
        Lookup = 0x100,
        Method = 0x200,
        Modifiable = 0x400,
        None = 0,
        Parameter = 0x800,
        Passive = 0x1000,
        Permanent = 0x2000,
        Parent = 0x4000,
        Shared = 0x8000
    }

    /// <summary>
    /// Values are not in declaration order: Method is 1 and Child is 2. Computed is the name the
    /// wrapper gives a Basic rule.
    /// </summary>
    public enum RuleKind
    {
        Basic = 0,
        Child = 2,
        Group = 3,
        Method = 1,
        Computed = Basic,
        Binding = 4,
        Missing = 5
    }
}
