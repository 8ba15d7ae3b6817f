/*
 * Declares a contract for objects that hold an editable value, plus integer-backed enums for
 * ability and behavior settings. None of these types carries logic, so what matters is the numeric
 * value each enum member stands for.
 */
using System;

namespace SC2MapEditor
{
    /// <summary>
    /// Values pass in and out as Object, so callers must cast to the concrete type they expect;
    /// each implementer decides what counts as changed.
    /// </summary>
    public interface SC2PropertyInterface
    {
        Object GetData();
        void SetData(Object _data);
        bool IsChanged();
    }

    /// <summary>
    /// Despite the name, no member has an explicit value, so they number upward from
    /// InstantPlacement = 0 to Selectable = 96 and are not bit flags; OR-ing two members gives some
    /// other or unnamed value, and inserting a member shifts every value after it.
    /// </summary>
    public enum AbilityFlags : int
    {
        InstantPlacement,
        PeonDisableAbils,
        ShowProgress,
        IgnoreFacing,
        RallyReset,
        IgnorePlacement,
        SuppressMovement,
        ToSelection,
        BestUnit,
        Transient,
        AllowMovement,
        NoDeceleration,
        AutoCast,
        ReExecutable,
        Smart,
        PassengerAcquirePassengers,
        Birth,
        DisableAbils,
        FastBuild,
        Interruptible,
        Produce,
        Passive,
        PeonDisableCollision,
        PeonMaintained,
        Toggle,
        /// <summary>
        /// Equals 25, with no relation to BehaviorInfoFlags.Hidden, which is 0.
        /// </summary>
        Hidden,
        RequireTargetVision,
        AllowPassengerSmartCmd,
        AllowSmartCmd,
        CargoDeath,
        MoveBlockers,
        AutoBuild,
        PeonHide,
        PeonKillFinish,
        RangeIncludesBuilding,
        DisableCollision,
        KillOnCancel,
        KillOnFinish,
        Select,
        PlayerHold,
        ShowStatus,
        Automatic,
        External,
        Retarget,
        Cancelable,
        Exclusive,
        SameCliffLevel,
        ShareVision,
        Bounce,
        Turnable,
        Movable,
        Worker,
        CreateVisible,
        Unclickable,
        Uncommandable,
        Unhighlightable,
        Untooltipable,
        Unselectable,
        Untargetable,
        Uncursorable,
        Hero,
        IndividualSubgroups,
        NoDraw,
        PreventReveal,
        PreventDefeat,
        PreventDestroy,
        DefeatReveal,
        Uncloakable,
        Missile,
        Undetectable,
        Unradarable,
        UseLineOfSight,
        PressForwardDisabled,
        KillCredit,
        TownAlert,
        Invulnerable,
        Destructible,
        Cloaked,
        Buried,
        NoScore,
        IgnoreTerrainZInit,
        TurnBeforeMove,
        AlwaysThreatens,
        NoDeathEvent,
        NoPortraitTalk,
        TownCamera,
        AIThreatGround,
        AIThreatAir,
        AILifetime,
        AISiege,
        AIDefense,
        AICaster,
        AISupport,
        ShowResources,
        ArmorDisabledWhileConstructing
        , Pawnable,
        Selectable
    }
    public enum BehaviorAlignment : int
    {
        Positive=0,
        Negative=1
    }
    public enum BehaviorInfoFlags : int
    {
        /// <summary>
        /// Hidden is 0, so a default-initialized BehaviorInfoFlags reads as Hidden.
        /// </summary>
        Hidden=0,
        Visible=1
    }
    public enum BehaviorBuffFlags : int
    {
        Channeling,
        DisableWhileUnderConstruction
    }
    
}
