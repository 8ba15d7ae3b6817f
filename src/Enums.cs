/*
 * Defines an attribute that attaches one fixed string to a declaration, plus a set of enumerations
 * with explicit numeric values. Many enum members carry that attribute, which pairs each value
 * with a text form. In most cases the text equals the member name, but BooleanEnum uses "1" and
 * "0". Enums without the attribute carry only their numbers. No state is shared, and nothing here
 * depends on call order.
 */
using System;

/// <summary>
/// The attribute has no AttributeUsage of its own, so the base defaults apply: it can go on any
/// target, at most once per target.
/// </summary>
public class StringValueAttribute : Attribute
{
    // Private fields
    private string _value;

    // This constructor is used to set the StringValue from within the Enum.
    public StringValueAttribute (string value)
    {
        // The string is kept exactly as given, with no check, so null or empty text is stored as
        // is.
        _value = value;
    }

    // Values.
    public string Value
    {
        // There is no setter, so the text is fixed once the attribute is built.
        get
        {
            return _value;
        }
    }
}

public enum BooleanEnum : int
{
    /// <summary>
    /// The text matches the numeric value rather than the name, so True gives "1" and False gives
    /// "0".
    /// </summary>
    [StringValue ("1")]
    True = 1,
    [StringValue ("0")]
    False = 0,
}

public enum EditorFlags : int
{
    [StringValue ("NoPlacement")]
    NoPlacement = 0,
    [StringValue ("NeutralDefault")]
    NeutralDefault = 1,
    [StringValue ("NoPalettes")]
    NoPalettes = 2,
    [StringValue ("BlockStructures")]
    BlockStructures = 3,
}

public enum LayoutButtonType : int
{
    [StringValue ("AbilCmd")]
    AbilCmd = 0,
    [StringValue ("Passive")]
    Passive = 1,
    [StringValue ("SelectBuilder")]
    SelectBuilder = 2,
    [StringValue ("Submenu")]
    Submenu = 3,
    [StringValue ("CancelSubmenu")]
    CancelSubmenu = 4,
}

/// <summary>
/// Numbering starts at 1, so the default value 0 is not one of the named members.
/// </summary>
public enum LoadingTextureType : uint
{
    StretchNone = 1,
    StretchFullScreen = 2,
    StretchWideScreen = 3,
}

public enum PlayerOwnerType : uint
{
    None = 0,
    User = 1,
    Computer = 2,
    Neutral = 3,
    Hostile = 4,
    Referee = 5,
    Spectator = 6,
}

public enum Race : uint
{
    /// <summary>
    /// These are explicit 32-bit values. Only None is 0, so a default Race equals None.
    /// </summary>
    Zerg = 1735550298,
    Protoss = 1953460816,
    Terran = 1920099668,
    Random = 1684955474,
    None = 0,
}

public enum ResourceState : int
{
    [StringValue ("Raw")]
    Raw = 0,
    [StringValue ("Harvestable")]
    Harvestable = 1,
}

public enum TeamColor : uint
{
    None = 0,
    White = 1,
    Red = 2,
    Blue = 3,
    LightBlue = 4,
    Purple = 5,
    Yellow = 6,
    /// <summary>
    /// The unchecked cast wraps -1 to 4294967295, which is uint.MaxValue. A checked constant
    /// conversion of a negative number to uint would not compile.
    /// </summary>
    Override = unchecked((uint)-1),
}

public enum TestEnum : int
{
    stuff = 5,
    morestuff = 6,
}

public enum UnitAttributes : int
{
    Light = 0,
    Armored = 1,
    Biological = 2,
    Mechanical = 3,
    Robotic = 4,
    Psionic = 5,
    Massive = 6,
    Structure = 7,
    Hover = 8,
    Heroic = 9,
}

public enum UnitCollide : int
{
    Burrow = 0,
    Burrow3 = 1,
    Colossus = 2,
    Flying = 3,
    FlyingEscorts = 4,
    Ground = 5,
    Larva = 6,
    Structure = 7,
    Swarm = 8,
    FlyingImmobile = 9,
}

public enum UnitDefaultAcquireLevel
{
    [StringValue("Offensive")]
    Offensive = 0,
    [StringValue("Defensive")]
    Defensive = 1,
    [StringValue("None")]
    None = 2,
}

/// <summary>
/// The values run 0 through 47 in single steps and are not powers of two, so they cannot be
/// combined with bitwise OR into masks.
/// </summary>
public enum UnitFlagList
{
    Bounce = 0,
    Turnable = 1,
    Movable = 2,
    Worker = 3,
    CreateVisible = 4,
    Unclickable = 5,
    Uncommandable = 6,
    Unhighlightable = 7,
    Untooltipable = 8,
    Unselectable = 9,
    Untargetable = 10,
    Uncursorable = 11,
    Hero = 12,
    IndividualSubgroups = 13,
    NoDraw = 14,
    PreventReveal = 15,
    PreventDefeat = 16,
    PreventDestroy = 17,
    DefeatReveal = 18,
    Uncloakable = 19,
    Missile = 20,
    Undetectable = 21,
    Unradarable = 22,
    UseLineOfSight = 23,
    PressForwardDisabled = 24,
    KillCredit = 25,
    TownAlert = 26,
    Invulnerable = 27,
    Destructible = 28,
    Cloaked = 29,
    Buried = 30,
    NoScore = 31,
    IgnoreTerrainZInit = 32,
    TurnBeforeMove = 33,
    AlwaysThreatens = 34,
    NoDeathEvent = 35,
    NoPortraitTalk = 36,
    TownCamera = 37,
    AIThreatGround = 38,
    AIThreatAir = 39,
    AILifetime = 40,
    AISiege = 41,
    AIDefense = 42,
    AICaster = 43,
    AISupport = 44,
    ShowResources = 45,
    ArmorDisabledWhileConstructing = 46,
    Pawnable = 47,
}

public enum UnitPlaneArray
{
    Ground = 0,
    Air = 1,
}

public enum UnitRace : int
{
    [StringValue ("Zerg")]
    Zerg = 0,
    /// <summary>
    /// The text forms are four-letter short names that match the member names.
    /// </summary>
    [StringValue ("Prot")]
    Prot = 1,
    [StringValue ("Terr")]
    Terr = 2,
    [StringValue ("Neut")]
    Neut = 3,
}

public enum UnitResource
{
    [StringValue("Minerals")]
    Minerals = 0,
    [StringValue("Vespene")]
    Vespene = 1,
    [StringValue("Terrazine")]
    Terrazine = 2,
    [StringValue("Custom")]
    Custom = 3,
}

public enum UnitResponse
{
    [StringValue("Acquire")]
    Acquire = 0,
    [StringValue("Flee")]
    Flee = 1,
    [StringValue("Nothing")]
    Nothing = 2,
}
