/*
 * Holds one unit entry of the editor's unit data as a set of editable, grid-bound properties, and
 * builds the tree nodes through which each unit is shown. ProcessUnitData walks every entry of the
 * units document. For each one it makes a tree node with GetUnitDataNode, adds that node under the
 * root, creates a UnitData from the same XML element and binds the two. The constructor and
 * Reparse both run parseElement and then SetStringData, so the three game strings are read from
 * the string manager after the element's own values are loaded. Reparse first empties every
 * list-valued property, and UpdateElement writes a game string back to the string table only when
 * it differs from the table's current text.
 */
using System;
using System.Collections.Generic;
using System.Text; //For StringBuilder.
using System.ComponentModel; //For TypeConverter.
using System.Windows.Forms; //For MessageBox.
using System.Globalization; //For CultureInfo.
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel.Design;
//*******************the above are default -*
//*******************the ones below I put in 


namespace SC2MapEditor
{/// <summary>
    /// this class inherits from basedata, because we wrote the class BaseData too, this is the class where all the data related to units is stored. 
    /// </summary>
    [Serializable()]
    [DefaultPropertyAttribute("_Name")]
    public class UnitData : BaseData
    {

        #region Variables
        /// <summary>
        /// Each unit value is held in an SC2Property wrapper. Numeric values use float? and enum
        /// values use nullable enums, so an unset value can be null instead of zero. The fields are
        /// reached only through the matching public properties below, which are what the property
        /// grid reads and writes.
        /// </summary>
        private SC2Property<string> _Name_;
        private SC2Property<string> _Description_;
        private SC2Property<string> _AIEvaluateAlias_;
        private SC2Property<string> _LeaderAlias_;
        private SC2Property<string> _SelectAlias_;
        private SC2Property<string> _GlossaryAlias_;
        private SC2Property<string> _TechAlias_;
        /// <summary>
        /// Both DeathReveal values are nullable floats, so either one can be left unset on its own.
        /// </summary>
        private SC2Property<float?> _DeathRevealRadius_;
        private SC2Property<float?> _DeathRevealDuration_;
        private SC2Property<string> _FogVisibility_;
        private SC2Property<float?> _Facing_;
        /// <summary>
        /// Race, DefaultAcquireLevel and Response hold nullable enums instead of strings, so the
        /// only values that fit are the enum's own members or null.
        /// </summary>
        private SC2Property<UnitRace?> _Race_;
        private SC2Property<UnitDefaultAcquireLevel?> _DefaultAcquireLevel_;
        private SC2Property<UnitResponse?> _Response_;
        private SC2Property<string> _Mob_;
        /// <summary>
        /// Life, shield and energy each get their own start, max, armor or regen fields, and each
        /// is a separate wrapper; nothing in this class ties a start value to its max.
        /// </summary>
        private SC2Property<float?> _LifeStart_;
        private SC2Property<float?> _LifeMax_;
        private SC2Property<float?> _LifeArmor_;
        private SC2Property<string> _LifeArmorName_;
        private SC2Property<float?> _LifeRegenRate_;
        private SC2Property<float?> _ShieldsStart_;
        private SC2Property<float?> _ShieldsMax_;
        private SC2Property<float?> _ShieldArmor_;
        private SC2Property<string> _ShieldArmorName_;
        private SC2Property<float?> _ShieldRegenRate_;
        private SC2Property<float?> _ShieldRegenDelay_;
        private SC2Property<float?> _EnergyStart_;
        private SC2Property<float?> _EnergyMax_;
        private SC2Property<float?> _EnergyRegenRate_;
        private SC2Property<float?> _Speed_;
        private SC2Property<float?> _SpeedMultiplierCreep_;
        private SC2Property<float?> _Acceleration_;
        private SC2Property<float?> _Deceleration_;
        private SC2Property<float?> _LateralAcceleration_;
        private SC2Property<float?> _TurningRate_;
        private SC2Property<float?> _StationaryTurningRate_;
        private SC2Property<float?> _Food_;
        private SC2Property<float?> _RepairTime_;
        private SC2Property<float?> _AttackTargetPriority_;
        private SC2Property<float?> _AIOverideTargetPriority_;
        private SC2Property<float?> _DamageDealtXP_;
        private SC2Property<float?> _DamageTakenXP_;
        private SC2Property<float?> _KillXP_;
        private SC2Property<float?> _Radius_;
        private SC2Property<float?> _SeparationRadius_;
        private SC2Property<float?> _InnerRadius_;
        private SC2Property<float?> _MinimapRadius_;
        private SC2Property<float?> _CargoSize_;
        private SC2Property<float?> _ScoreMake_;
        private SC2Property<float?> _ScoreKill_;
        private SC2Property<string> _ScoreResult_;
        private SC2Property<float?> _SubgroupPriority_;
        private SC2Property<float?> _AIEvalFactor_;
        private SC2Property<float?> _Sight_;
        private SC2Property<string> _Item_;
        private SC2Property<string> _PowerupEffect_;
        private SC2Property<string> _Cooldown_;
        private SC2Property<string> _Charge_;
        /// <summary>
        /// ResourceState and ResourceType are nullable enums, and the many string fields that
        /// follow hold their values as raw text with no parsing in this class.
        /// </summary>
        private SC2Property<ResourceState?> _ResourceState_;
        private SC2Property<UnitResource?> _ResourceType_;
        private SC2Property<string> _EditorCategories_;
        private SC2Property<string> _GlossaryCategory_;
        private SC2Property<string> _GlossaryPriority_;
        private SC2Property<string> _GlossaryStrongArray_;
        private SC2Property<string> _GlossaryWeakArray_;
        private SC2Property<string> _TechTreeUnlockedUnitArray_;
        private SC2Property<string> _TacticalAIFilters_;
        private SC2Property<string> _Mass_;
        private SC2Property<string> _TacticalAI_;
        private SC2Property<string> _TacticalAIThink_;
        private SC2Property<string> _TacticalAIRange_;
        private SC2Property<string> _ReviveType_;
        private SC2Property<string> _Mover_;
        private SC2Property<float?> _OccludeHeight_;
        private SC2Property<float?> _PawnItemReduction_;
        private SC2Property<string> _ChangeArray_;
        private SC2Property<float?> _TauntDuration_;
        private SC2Property<float?> _Height_;
        private SC2Property<float?> _VisionHeight_;
        private SC2Property<string> _SubgroupAlias_;
        private SC2Property<string> _KillDisplay_;
        private SC2Property<string> _Footprint_;
        private SC2Property<string> _PlacementFootprint_;
        private SC2Property<string> _EquipmentArray_;
        private SC2Property<float?> _StrafeRadius_;
        private SC2Property<string> _BuiltOn_;
        private SC2Property<string> _ResourceDropOff_;
        private SC2Property<string> _TechAliasArray_;
        private SC2Property<float?> _AddOnOffsetX_;
        private SC2Property<float?> _AddOnOffsetY_;
        private SC2Property<string> _AddedOnArray_;
        private SC2Property<string> _DeadFootprint_;
        private SC2Property<float?> _DeathTime_;
        /// <summary>
        /// The three game strings are plain strings with no SC2Property wrapper. SetStringData
        /// fills them from the string manager by id, not from the unit's XML element.
        /// </summary>
        private string _GameName_;
        private string _GameTooltip_;
        private string _GameHotkey_;
        /// <summary>
        /// These are the list-valued fields. Each one wraps a List whose data ClearArrays empties
        /// on Reparse, and their properties use SC2CollectionEditor instead of SC2PropertyEditor.
        /// </summary>
        private SC2Property<List<UnitFidget>> _Fidget_;
        private SC2Property<List<UnitFlagList>> _FlagArray_;
        private SC2Property<List<UnitAttributes>> _Attributes_;
        private SC2Property<List<UnitPlaneArray>> _PlaneArray_;
        private SC2Property<List<EditorFlags>> _EditorFlags_;
        private SC2Property<List<UnitCollide>> _Collide_;
        private SC2Property<List<UnitAbility>> _AbilArray_;
        private SC2Property<List<UnitBehavior>> _BehaviorArray_;
        private SC2Property<List<UnitCardLayouts>> _CardLayouts_;
        private SC2Property<List<UnitWeapon>> _WeaponArray_;
        private SC2Property<List<UnitCostResource>> _CostResource_;

        #endregion
        #region Properties
        /// <summary>
        /// The Editor attribute registers SC2PropertyEditor as the UITypeEditor, so a PropertyGrid
        /// opens that editor for this value. The setter swaps the whole SC2Property object, not
        /// just its inner value.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor),typeof(UITypeEditor))]
        public SC2Property<string> _AIEvaluateAlias
        {
            get { return _AIEvaluateAlias_; }
            set { _AIEvaluateAlias_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _LeaderAlias
        {
            get { return _LeaderAlias_; }
            set { _LeaderAlias_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _SelectAlias
        {
            get { return _SelectAlias_; }
            set { _SelectAlias_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor),typeof(UITypeEditor))]
        public SC2Property<string> _GlossaryAlias
        {
            get { return _GlossaryAlias_; }
            set { _GlossaryAlias_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _TechAlias
        {
            get { return _TechAlias_; }
            set { _TechAlias_ = value; }
        }
        /// <summary>
        /// A category named by a single space groups _Name, _Description, _Race, the life values,
        /// the game strings and _CostResource together. In a categorized grid that group sorts
        /// ahead of lettered ones such as Flags and Links.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<string> _Name
        {
            get { return _Name_; }
            set { _Name_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor)),Category(" ")]
        public SC2Property<string> _Description
        {
            get { return _Description_; }
            set { _Description_ = value; }
        }
        /// <summary>
        /// This is the same pass-through pattern used for each scalar property that follows: a
        /// getter and setter over the backing field, with SC2PropertyEditor as the grid editor
        /// wherever the attribute appears.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _DeathRevealRadius
        {
            get { return _DeathRevealRadius_; }
            set { _DeathRevealRadius_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _DeathRevealDuration
        {
            get { return _DeathRevealDuration_; }
            set { _DeathRevealDuration_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _FogVisibility
        {
            get { return _FogVisibility_; }
            set { _FogVisibility_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _Facing
        {
            get { return _Facing_; }
            set { _Facing_ = value; }
        }
        /// <summary>
        /// Race is the only enum property that carries both the space category and
        /// SC2PropertyEditor.
        /// </summary>
        [Category(" "), Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<UnitRace?> _Race
        {
            get { return _Race_; }
            set { _Race_ = value; }
        }
        /// <summary>
        /// This property has no Editor attribute, so the grid uses whatever editor the SC2Property
        /// type itself resolves to rather than SC2PropertyEditor.
        /// </summary>
        public SC2Property<UnitDefaultAcquireLevel?> _DefaultAcquireLevel
        {
            get { return _DefaultAcquireLevel_; }
            set { _DefaultAcquireLevel_ = value;}
        }
        /// <summary>
        /// Like _DefaultAcquireLevel, this enum property has no Editor attribute and no category.
        /// </summary>
        public SC2Property<UnitResponse?> _Response
        {
            get { return _Response_; }
            set { _Response_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _Mob
        {
            get { return _Mob_; }
            set { _Mob_ = value; }
        }
        /// <summary>
        /// Start, max and armor for life sit in the space category, while the life armor name and
        /// regen rate below stay uncategorized.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<float?> _LifeStart
        {
            get { return _LifeStart_; }
            set { _LifeStart_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<float?> _LifeMax
        {
            get { return _LifeMax_; }
            set { _LifeMax_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<float?> _LifeArmor
        {
            get { return _LifeArmor_; }
            set { _LifeArmor_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _LifeArmorName
        {
            get { return _LifeArmorName_; }
            set { _LifeArmorName_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _LifeRegenRate
        {
            get { return _LifeRegenRate_; }
            set { _LifeRegenRate_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _ShieldsStart
        {
            get { return _ShieldsStart_; }
            set { _ShieldsStart_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _ShieldsMax
        {
            get { return _ShieldsMax_; }
            set { _ShieldsMax_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _ShieldArmor
        {
            get { return _ShieldArmor_; }
            set { _ShieldArmor_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _ShieldArmorName
        {
            get { return _ShieldArmorName_; }
            set { _ShieldArmorName_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _ShieldRegenRate
        {
            get { return _ShieldRegenRate_; }
            set { _ShieldRegenRate_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _ShieldRegenDelay
        {
            get { return _ShieldRegenDelay_; }
            set { _ShieldRegenDelay_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _EnergyStart
        {
            get { return _EnergyStart_; }
            set { _EnergyStart_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _EnergyMax
        {
            get { return _EnergyMax_; }
            set { _EnergyMax_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _EnergyRegenRate
        {
            get { return _EnergyRegenRate_; }
            set { _EnergyRegenRate_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _Speed
        {
            get { return _Speed_; }
            set { _Speed_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _SpeedMultiplierCreep
        {
            get { return _SpeedMultiplierCreep_; }
            set { _SpeedMultiplierCreep_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _Acceleration
        {
            get { return _Acceleration_; }
            set { _Acceleration_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _Deceleration
        {
            get { return _Deceleration_; }
            set { _Deceleration_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _LateralAcceleration
        {
            get { return _LateralAcceleration_; }
            set { _LateralAcceleration_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _TurningRate
        {
            get { return _TurningRate_; }
            set { _TurningRate_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _StationaryTurningRate
        {
            get { return _StationaryTurningRate_; }
            set { _StationaryTurningRate_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _Food
        {
            get { return _Food_; }
            set { _Food_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _RepairTime
        {
            get { return _RepairTime_; }
            set { _RepairTime_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _AttackTargetPriority
        {
            get { return _AttackTargetPriority_; }
            set { _AttackTargetPriority_ = value; }
        }
        /// <summary>
        /// The property name is spelled as the backing field is, _AIOverideTargetPriority. Any code
        /// that finds properties by name must use that exact spelling.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _AIOverideTargetPriority
        {
            get { return _AIOverideTargetPriority_; }
            set { _AIOverideTargetPriority_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _DamageDealtXP
        {
            get { return _DamageDealtXP_; }
            set { _DamageDealtXP_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _DamageTakenXP
        {
            get { return _DamageTakenXP_; }
            set { _DamageTakenXP_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _KillXP
        {
            get { return _KillXP_; }
            set { _KillXP_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _Radius
        {
            get { return _Radius_; }
            set { _Radius_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _SeparationRadius
        {
            get { return _SeparationRadius_; }
            set { _SeparationRadius_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _InnerRadius
        {
            get { return _InnerRadius_; }
            set { _InnerRadius_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _MinimapRadius
        {
            get { return _MinimapRadius_; }
            set { _MinimapRadius_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _CargoSize
        {
            get { return _CargoSize_; }
            set { _CargoSize_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _ScoreMake
        {
            get { return _ScoreMake_; }
            set { _ScoreMake_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _ScoreKill
        {
            get { return _ScoreKill_; }
            set { _ScoreKill_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _ScoreResult
        {
            get { return _ScoreResult_; }
            set { _ScoreResult_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _SubgroupPriority
        {
            get { return _SubgroupPriority_; }
            set { _SubgroupPriority_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _AIEvalFactor
        {
            get { return _AIEvalFactor_; }
            set { _AIEvalFactor_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _Sight
        {
            get { return _Sight_; }
            set { _Sight_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _Item
        {
            get { return _Item_; }
            set { _Item_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _PowerupEffect
        {
            get { return _PowerupEffect_; }
            set { _PowerupEffect_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _Cooldown
        {
            get { return _Cooldown_; }
            set { _Cooldown_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _Charge
        {
            get { return _Charge_; }
            set { _Charge_ = value; }
        }
        /// <summary>
        /// Unlike _ResourceType just below, _ResourceState declares no Editor attribute, so the two
        /// resource values are edited differently in the grid.
        /// </summary>
        public SC2Property<ResourceState?> _ResourceState
        {
            get { return _ResourceState_; }
            set { _ResourceState_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<UnitResource?> _ResourceType
        {
            get { return _ResourceType_; }
            set { _ResourceType_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _EditorCategories
        {
            get { return _EditorCategories_; }
            set { _EditorCategories_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _GlossaryCategory
        {
            get { return _GlossaryCategory_; }
            set { _GlossaryCategory_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _GlossaryPriority
        {
            get { return _GlossaryPriority_; }
            set { _GlossaryPriority_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _GlossaryStrongArray
        {
            get { return _GlossaryStrongArray_; }
            set { _GlossaryStrongArray_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _GlossaryWeakArray
        {
            get { return _GlossaryWeakArray_; }
            set { _GlossaryWeakArray_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _TechTreeUnlockedUnitArray
        {
            get { return _TechTreeUnlockedUnitArray_; }
            set { _TechTreeUnlockedUnitArray_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _TacticalAIFilters
        {
            get { return _TacticalAIFilters_; }
            set { _TacticalAIFilters_ = value; }
        }
        /// <summary>
        /// _Mass is held as a string here even though other physical values such as _Height and
        /// _Radius are nullable floats.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _Mass
        {
            get { return _Mass_; }
            set { _Mass_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _TacticalAI
        {
            get { return _TacticalAI_; }
            set { _TacticalAI_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _TacticalAIThink
        {
            get { return _TacticalAIThink_; }
            set { _TacticalAIThink_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _TacticalAIRange
        {
            get { return _TacticalAIRange_; }
            set { _TacticalAIRange_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _ReviveType
        {
            get { return _ReviveType_; }
            set { _ReviveType_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _Mover
        {
            get { return _Mover_; }
            set { _Mover_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _OccludeHeight
        {
            get { return _OccludeHeight_; }
            set { _OccludeHeight_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _PawnItemReduction
        {
            get { return _PawnItemReduction_; }
            set { _PawnItemReduction_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _ChangeArray
        {
            get { return _ChangeArray_; }
            set { _ChangeArray_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _TauntDuration
        {
            get { return _TauntDuration_; }
            set { _TauntDuration_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _Height
        {
            get { return _Height_; }
            set { _Height_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _VisionHeight
        {
            get { return _VisionHeight_; }
            set { _VisionHeight_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _SubgroupAlias
        {
            get { return _SubgroupAlias_; }
            set { _SubgroupAlias_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _KillDisplay
        {
            get { return _KillDisplay_; }
            set { _KillDisplay_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _Footprint
        {
            get { return _Footprint_; }
            set { _Footprint_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _PlacementFootprint
        {
            get { return _PlacementFootprint_; }
            set { _PlacementFootprint_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _EquipmentArray
        {
            get { return _EquipmentArray_; }
            set { _EquipmentArray_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _StrafeRadius
        {
            get { return _StrafeRadius_; }
            set { _StrafeRadius_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _BuiltOn
        {
            get { return _BuiltOn_; }
            set { _BuiltOn_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _ResourceDropOff
        {
            get { return _ResourceDropOff_; }
            set { _ResourceDropOff_ = value; }
        }
        /// <summary>
        /// _TechAliasArray has no Editor attribute, unlike its neighbours, so it is not edited
        /// through SC2PropertyEditor.
        /// </summary>
        public SC2Property<string> _TechAliasArray
        {
            get { return _TechAliasArray_; }
            set { _TechAliasArray_ = value; }
        }
        /// <summary>
        /// The add-on offset is split into separate X and Y floats, each of which may be null on
        /// its own.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _AddOnOffsetX
        {
            get { return _AddOnOffsetX_; }
            set { _AddOnOffsetX_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _AddOnOffsetY
        {
            get { return _AddOnOffsetY_; }
            set { _AddOnOffsetY_ = value;}
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _AddedOnArray
        {
            get { return _AddedOnArray_; }
            set { _AddedOnArray_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _DeadFootprint
        {
            get { return _DeadFootprint_; }
            set { _DeadFootprint_ = value; }
        }
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<float?> _DeathTime
        {
            get { return _DeathTime_; }
            set { _DeathTime_ = value; }
        }
        /// <summary>
        /// Edited in the grid, this goes into the string table through UpdateElement. SetStringData
        /// replaces the value on each load.
        /// </summary>
        [Category(" ")]
        public string GameName
        {
            get { return _GameName_; }
            set { _GameName_ = value; }
        }
        [Category(" ")]
        public string GameTooltip
        {
            get { return _GameTooltip_; }
            set { _GameTooltip_ = value; }
        }
        [Category(" ")]
        public string GameHotkey
        {
            get { return _GameHotkey_; }
            set { _GameHotkey_ = value; }
        }
        /// <summary>
        /// List-valued properties use SC2CollectionEditor so the grid edits their entries as a
        /// collection. Fidget, FlagArray, Attributes, PlaneArray, EditorFlags and Collide share the
        /// Flags category.
        /// </summary>
        [Category("Flags"), Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<UnitFidget>> _Fidget
        {
            get { return _Fidget_; }
            set { _Fidget_ = value; }
        }
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category("Flags")]
        public SC2Property<List<UnitFlagList>> _FlagArray
        {
            get { return _FlagArray_; }
            set { _FlagArray_ = value; }
        }
        [Category("Flags"), Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<UnitAttributes>> _Attributes
        {
            get { return _Attributes_; }
            set { _Attributes_ = value; }
        }
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category("Flags")]
        public SC2Property<List<UnitPlaneArray>> _PlaneArray
        {
            get { return _PlaneArray_; }
            set { _PlaneArray_ = value; }
        }
        [Category("Flags"), Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<EditorFlags>> _EditorFlags
        {
            get { return _EditorFlags_; }
            set { _EditorFlags_ = value; }
        }
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category("Flags")]
        public SC2Property<List<UnitCollide>> _Collide
        {
            get { return _Collide_; }
            set { _Collide_ = value; }
        }
        /// <summary>
        /// AbilArray, BehaviorArray and WeaponArray form the Links category of list properties.
        /// </summary>
        [Category("Links"), Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<UnitAbility>> _AbilArray
        {
            get { return _AbilArray_; }
            set { _AbilArray_ = value; }
        }
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category("Links")]
        public SC2Property<List<UnitBehavior>> _BehaviorArray
        {
            get { return _BehaviorArray_; }
            set { _BehaviorArray_ = value; }
        }
        /// <summary>
        /// Card layouts get a category of their own, Card Layout.
        /// </summary>
        [Category("Card Layout"),Editor(typeof(SC2CollectionEditor),typeof(UITypeEditor))]
        public SC2Property<List<UnitCardLayouts>> _CardLayouts
        {
            get { return _CardLayouts_; }
            set { _CardLayouts_ = value; }
        }
        [Category("Links"),Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<UnitWeapon>> _WeaponArray
        {
            get { return _WeaponArray_; }
            set { _WeaponArray_ = value; }
        }
        /// <summary>
        /// The resource cost list sits in the space category with the other headline values, not
        /// under Flags or Links.
        /// </summary>
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<UnitCostResource>> _CostResource
        {
            get { return _CostResource_; }
            set { _CostResource_ = value; }
        }
        #endregion
        /// <summary>
        /// base(unit) runs first with the same element. ParentType is then set and parseElement
        /// fills the properties. SetStringData comes last so the three game strings are looked up
        /// by id once the rest of the object is built.
        /// </summary>
        public UnitData(XmlElement unit):base(unit)
        {
            // The type label is set before parseElement runs, so any code reached from
            // parseElement already sees it.
            ParentType = "UnitData";
            // The constructor calls parseElement but not Parse, while Reparse calls both. Code
            // added here for first loads does not run on reloads unless it is also placed in
            // Reparse.
            parseElement(unit);
            SetStringData();
        }
        
        /// <summary>
        /// The override adds nothing of its own and sends every reload through Reparse with the new
        /// element.
        /// </summary>
        public override void Reload(XmlElement Data)
        {
            // The element passed in replaces the one used at construction as the source for this
            // pass.
            Reparse(Data);
        }
        
        /// <summary>
        /// The order of steps matters. The lists are emptied first, then Parse and parseElement
        /// read the element, and SetStringData runs last so the game strings are reloaded from the
        /// string table. That also discards any grid edit to those strings not yet written by
        /// UpdateElement.
        /// </summary>
        public void Reparse(XmlElement unit)
        {
            //Clear all of the lists.
            ClearArrays();
            //Re-run everything.
            Parse(unit);
            // parseElement runs after Parse, so when both set the same value, the one from
            // parseElement is what remains.
            parseElement(unit);
            // This pulls the three game strings back from the string table for the current id,
            // after both parse steps.
            SetStringData();
        }

        /// <summary>
        /// This empties the data list of all eleven list-valued properties in place. The
        /// SC2Property objects themselves are kept, so anything holding a reference to one of them
        /// still points at the same object after a reload.
        /// </summary>
        public void ClearArrays()
        {
            // Each property is checked for null first, because a list property may never have been
            // assigned. Calling data.Clear on it would then throw a NullReferenceException.
            if (_FlagArray != null)
                _FlagArray.data.Clear();
            if(_Attributes!=null)
                _Attributes.data.Clear();
            if(_PlaneArray!=null)
                _PlaneArray.data.Clear();
            if(_EditorFlags!=null)
                _EditorFlags.data.Clear();
            if(_Collide!=null)
                _Collide.data.Clear();
            if(_WeaponArray!=null)
                _WeaponArray.data.Clear();
            if(_BehaviorArray!=null)
                _BehaviorArray.data.Clear();
            if(_CardLayouts!=null)
                _CardLayouts.data.Clear();
            if(_AbilArray!=null)
                _AbilArray.data.Clear();
            if(_Fidget!=null)
                _Fidget.data.Clear();
            // _CostResource is the last of the eleven. A new list-valued property needs its own
            // null-checked Clear here, or its entries would stay in place across a Reparse.
            if (_CostResource != null)
                _CostResource.data.Clear();
        }
        
        /// <summary>
        /// The game strings live in the string table, not in the unit's element, so a changed one
        /// is set there.
        /// </summary>
        public override void UpdateElement()
        {
            // The base class updates its own data first, and only then are the game strings
            // compared and written to the string table.
            base.UpdateElement();
            // C# != on strings compares their text, so the string table is written only when the
            // text has changed. For example, if GameName and the stored unit name are both
            // "Roach", SetUnitName is not called. If the grid now holds "Roach Mk2", it is called
            // once with that text.
            if (GameName != Sc2EditorStringManager.GetUnitName(id))
                Sc2EditorStringManager.SetUnitName(id, GameName);
            // The tooltip uses the same read-compare-write step, through the button tooltip entry
            // for this id.
            if (GameTooltip != Sc2EditorStringManager.GetButtonTooltip(id))
                Sc2EditorStringManager.SetButtonTooltip(id, GameTooltip);
            // The hotkey uses the same step, through the button hotkey entry for this id.
            if (GameHotkey != Sc2EditorStringManager.GetButtonHotkey(id))
                Sc2EditorStringManager.SetButtonHotkey(id, GameHotkey);
        }

        /// <summary>
        /// This reads the three game strings from Sc2EditorStringManager by id. It is the
        /// counterpart of the write-back in UpdateElement.
        /// </summary>
        public void SetStringData()
        {
            // This is a plain assignment, so whatever GetUnitName returns for this id, including
            // null, replaces the current GameName.
            GameName = Sc2EditorStringManager.GetUnitName(id);
            // The tooltip comes from the button tooltip entry for the same id, not from a
            // unit-specific entry.
            GameTooltip = Sc2EditorStringManager.GetButtonTooltip(id);
            GameHotkey = Sc2EditorStringManager.GetButtonHotkey(id);
        }
        
        /// <summary>
        /// This builds one tree node and one UnitData per entry in UnitsDocument.Entries and
        /// attaches them under RootNode. ModelDocument is used only to work out each node's model
        /// path in GetUnitDataNode.
        /// </summary>
        public static void ProcessUnitData(Sc2EditorTreeNode RootNode, Sc2EditorXmlDocument UnitsDocument, Sc2EditorXmlDocument ModelDocument)
        {
            Sc2EditorTreeNode newNode;
            UnitData editData;
            // Only the XmlElement of each pair is used; the string key is not read.
            foreach (KeyValuePair<string, XmlElement> entry in UnitsDocument.Entries)
            {
                //Get the data node.
                newNode = GetUnitDataNode(entry.Value,"UnitData",UnitsDocument,ModelDocument);
                
                //Add it to the root node.
                RootNode.Nodes.Add(newNode);
                
                //Create the object.
                editData = new UnitData(entry.Value);
                
                //Bind it to the node.
                newNode.BindToObject(editData);
            }
        }
        
        /// <summary>
        /// This makes a tree node named by DataName and the element's id, then tries to attach a
        /// model path to it. The path is set only when the model document has an element for that
        /// id whose parent attribute is "Unit" and which also carries a Race attribute.
        /// </summary>
        private static Sc2EditorTreeNode GetUnitDataNode(XmlNode DataNode, string DataName, Sc2EditorXmlDocument UnitsDocument, Sc2EditorXmlDocument ModelDocument)
        {
            // The element must have an id attribute. If it does not, Attributes["id"] returns null
            // and reading .Value throws a NullReferenceException.
            string DataId = DataNode.Attributes["id"].Value;
            Sc2EditorTreeNode NewNode = new Sc2EditorTreeNode(DataName, DataId);
            
            //Check the model values for the correct path.
            XmlElement ModelElement = ModelDocument.GetElement(DataId);
            // With no matching model element, the node is returned without any path being set
            // here.
            if (ModelElement != null)
            {
                // Both attributes must be present before either is read, so the attribute lookups
                // inside never return null.
                if (ModelElement.HasAttribute("parent") && ModelElement.HasAttribute("Race"))
                {
                    // The match is an exact, case-sensitive comparison against "Unit", so a model
                    // with parent "unit" or any other parent gets no path.
                    if (ModelElement.Attributes["parent"].Value == "Unit")
                    {
                        // For example, a model element with id "Roach", parent "Unit" and Race
                        // "Zerg" gives ModelPath("units", "Zerg", "Roach").
                        NewNode.MPath = new ModelPath("units", ModelElement.Attributes["Race"].Value, DataId);
                    }
                }
            }
            // The node is returned whether or not MPath was set, and the caller adds it to the
            // tree either way.
            return NewNode;
        }
    }
}
