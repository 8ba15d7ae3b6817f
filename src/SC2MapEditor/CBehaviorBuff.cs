/*
 * Holds the settings of a buff behavior as plain, editable data. CBehaviorBuff keeps its top-level
 * values and points to the nested types BehaviorModification, BehaviorDamageResponse, BehaviorCost
 * and BehaviorDeathResponse. Its constructor only passes its XmlElement to the base class, so the
 * fields here change only through their public properties. Most value fields are nullable and
 * every list starts out null, so a setting that was never given stays different from an empty or
 * zero one. The ExpandableObjectConverter attributes let a PropertyGrid open these nested objects
 * as child nodes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;


namespace SC2MapEditor
{
	/// <summary>
	/// Groups the stat, flag and link changes that a buff applies. It is exposed through
	/// CBehaviorBuff._Modification. The attribute lets a property grid show its members under an
	/// expandable node instead of as one opaque value.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BehaviorModification
	{
		/// <summary>
		/// The members take implicit values from 0 in declaration order, so putting a new one in
		/// the middle changes the number behind every member after it. Example: Cloak is 9 here.
		/// </summary>
		public enum BModifyFlags
		{
			DisableAbils,
			EnableAttack,
			EnableMove,
			SuppressMoving,
			SuppressTurning,
			Detected,
			Warpable,
			HideChangeUI,
			CBEhaviorResource,
			Cloak,
			Reveal
		}

		/// <summary>
		/// This enum is separate from BModifyFlags, so members with the same name have different
		/// numbers. Cloak is 17 here but 9 in BModifyFlags, and Reveal is 18 here but 10 there.
		/// Don't convert one enum to the other by casting through int.
		/// </summary>
		public enum BStateFlags
		{
			Benign,
			Passive,
			Invulnerable,
			Stasis,
			SuppressCollision,
			SuppressAttack,
			SuppressCloak,
			SuppressDetection,
			SuppressRadar,
			SuppressPassenger,
			SuppressLifeRegen,
			SuppressShieldsRegen,
			SuppressEnergyRegen,
			Uncommandable,
			Unselectable,
			Untargetable,
			Hallucination,
			Cloak,
			Reveal,
			NoDraw
		}

		/// <summary>
		/// Element type of AbilClassEnableArray and AbilClassDisableArray. It names whole classes
		/// of abilities, while AbilLink lists hold individual links as BehaviorString.
		/// </summary>
		public enum AbilClassArray
		{
			CAbilMorph,
			CAbilStop,
			CAbilMorphPlacement,
			CAbilTransport,
			CAbilMove,
			CAbilAttack
		}

		/// <summary>
		/// The member CBehaviorBuff is only an enum value here. It is not the CBehaviorBuff class
		/// declared further down.
		/// </summary>
		public enum BehaviorClassArray
		{
			CBehaviorPowerSource,
			CBehaviorSpawn,
			CBehaviorBuff,
			CBehaviorResource,
			CBehaviorCreepSource
		}

		public enum EDamageDealt
		{
			Spell,
			Melee,
			Ranged,
			Splash
		}

		/// <summary>
		/// Pairs an EDamageDealt category with a nullable amount. A null value stays apart from an
		/// explicit 0.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class BDamageDealt
		{
			private EDamageDealt dealtIndex;
			private int? dealtValue;

			public EDamageDealt index
			{
				get { return dealtIndex; }
				set { dealtIndex = value; }
			}

			public int? value
			{
				get { return dealtValue; }
				set { dealtValue = value; }
			}
		}

		/// <summary>
		/// Index type of BVitalRegenArray, with implicit values Life 0, Energy 1 and Shields 2.
		/// </summary>
		public enum BVitals
		{
			Life,
			Energy,
			Shields
		}

		/// <summary>
		/// One regen entry per vital. The list that holds these entries does not stop two entries
		/// from having the same index.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class BVitalRegenArray
		{
			private BVitals vitalIndex;
			private float? regenValue;

			public BVitals index
			{
				get { return vitalIndex; }
				set { vitalIndex = value; }
			}

			public float? value
			{
				get { return regenValue; }
				set { regenValue = value; }
			}
		}

		/// <summary>
		/// Nested response with a chance, an effect name and a BehaviorCost. It is a different type
		/// from the top-level BehaviorDeathResponse, which holds only a cost.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class BDeathResponse
		{
			private int? chance;
			private string effect;
			private BehaviorCost cost;

			public int? Chance
			{
				get { return chance; }
				set { chance = value; }
			}

			public string Effect
			{
				get { return effect; }
				set { effect = value; }
			}

			public BehaviorCost Cost
			{
				get { return cost; }
				set { cost = value; }
			}
		}

		/// <summary>
		/// No code in this class creates these lists. Each one reads null until it is assigned, so
		/// callers must set a list before adding to it.
		/// </summary>
		private List<BModifyFlags> modifyFlags;
		private List<BStateFlags> stateFlags;
		private List<BehaviorString> behaviorLinkDisableArray;
		private List<BehaviorString> behaviorLinkEnableArray;
		private List<BehaviorString> abilLinkEnableArray;
		private List<BehaviorString> abilLinkDisableArray;
		private List<BehaviorClassArray> behaviorClassDisableArray;
		private List<BehaviorClassArray> behaviorClassEnableArray;
		private List<AbilClassArray> abilClassEnableArray;
		private List<AbilClassArray> abilClassDisableArray;
		private List<BVitalRegenArray> vitalRegenArray;
		private List<BehaviorIndexValue> soundArray;
		private BDeathResponse deathResponse;
		private List<BehaviorIndexValue> heightTime;
		private List<BehaviorIndexValue> planeDelta;
		private List<BehaviorString> weaponDisableArray;
		private List<BehaviorIndexValue> damageDealtMaximum;
		/// <summary>
		/// The scalar settings are nullable, so null can mean "not given" while 0 or 1.0 stay real
		/// values.
		/// </summary>
		private int? detect;
		private float? lifeArmorMultiplier;
		private float? shieldArmorMultiplier;
		private float? moveSpeedMultiplier;
		private float? attackSpeedMultiplier;
		private float? moveSpeedBonus;
		private float? moveSpeedMinimum;
		private float? accelerationBonus;
		private float? decelerationBonus;
		private float? timeScale;
		private float? sightMaximym;
		private int? food;
		private int? queueCount;
		private int? queueSize;
		private float? weaponRange;
		private float? radar;
		/// <summary>
		/// A single string, unlike the list-based filters above. Any parsing of its content happens
		/// outside this class.
		/// </summary>
		private string radarFilters;
		private float? height;

		/// <summary>
		/// The getter returns the stored list itself, not a copy. Adding or removing through it
		/// changes this object's flags at once.
		/// </summary>
		public List<BModifyFlags> ModifyFlags
		{
			get { return modifyFlags; }
			set { modifyFlags = value; }
		}

		public List<BStateFlags> StateFlags
		{
			get { return stateFlags; }
			set { stateFlags = value; }
		}

		public List<BehaviorString> BehaviorLinkDisableArray
		{
			get { return behaviorLinkDisableArray; }
			set { behaviorLinkDisableArray = value; }
		}

		public List<BehaviorString> BehaviorLinkEnableArray
		{
			get { return behaviorLinkEnableArray; }
			set { behaviorLinkEnableArray = value; }
		}

		public List<BehaviorString> AbilLinkEnableArray
		{
			get { return abilLinkEnableArray; }
			set { abilLinkEnableArray = value; }
		}

		public List<BehaviorString> AbilLinkDisableArray
		{
			get { return abilLinkDisableArray; }
			set { abilLinkDisableArray = value; }
		}

		public List<BehaviorClassArray> BehaviorClassDisableArray
		{
			get { return behaviorClassDisableArray; }
			set { behaviorClassDisableArray = value; }
		}

		public List<BehaviorClassArray> BehaviorClassEnableArray
		{
			get { return behaviorClassEnableArray; }
			set { behaviorClassEnableArray = value; }
		}

		public List<AbilClassArray> AbilClassEnableArray
		{
			get { return abilClassEnableArray; }
			set { abilClassEnableArray = value; }
		}

		public List<AbilClassArray> AbilClassDisableArray
		{
			get { return abilClassDisableArray; }
			set { abilClassDisableArray = value; }
		}

		public List<BVitalRegenArray> VitalRegenArray
		{
			get { return vitalRegenArray; }
			set { vitalRegenArray = value; }
		}

		public List<BehaviorIndexValue> SoundArray
		{
			get { return soundArray; }
			set { soundArray = value; }
		}

		/// <summary>
		/// Unlike the lists, this property holds one object. It is null until assigned.
		/// </summary>
		public BDeathResponse DeathResponse
		{
			get { return deathResponse; }
			set { deathResponse = value; }
		}

		public List<BehaviorIndexValue> HeightTime
		{
			get { return heightTime; }
			set { heightTime = value; }
		}

		public List<BehaviorIndexValue> PlaneDelta
		{
			get { return planeDelta; }
			set { planeDelta = value; }
		}

		public List<BehaviorString> WeaponDisableArray
		{
			get { return weaponDisableArray; }
			set { weaponDisableArray = value; }
		}

		public List<BehaviorIndexValue> DamageDealtMaximum
		{
			get { return damageDealtMaximum; }
			set { damageDealtMaximum = value; }
		}

		public int? Detect
		{
			get { return detect; }
			set { detect = value; }
		}

		public float? LifeArmorMultiplier
		{
			get { return lifeArmorMultiplier; }
			set { lifeArmorMultiplier = value; }
		}

		public float? ShieldArmorMultiplier
		{
			get { return shieldArmorMultiplier; }
			set { shieldArmorMultiplier = value; }
		}

		public float? MoveSpeedMultiplier
		{
			get { return moveSpeedMultiplier; }
			set { moveSpeedMultiplier = value; }
		}

		public float? AttackSpeedMultiplier
		{
			get { return attackSpeedMultiplier; }
			set { attackSpeedMultiplier = value; }
		}

		public float? MoveSpeedBonus
		{
			get { return moveSpeedBonus; }
			set { moveSpeedBonus = value; }
		}

		public float? MoveSpeedMinimum
		{
			get { return moveSpeedMinimum; }
			set { moveSpeedMinimum = value; }
		}

		public float? AccelerationBonus
		{
			get { return accelerationBonus; }
			set { accelerationBonus = value; }
		}

		public float? DecelerationBonus
		{
			get { return decelerationBonus; }
			set { decelerationBonus = value; }
		}

		public float? TimeScale
		{
			get { return timeScale; }
			set { timeScale = value; }
		}

		public float? SightMaximym
		{
			get { return sightMaximym; }
			set { sightMaximym = value; }
		}

		public int? Food
		{
			get { return food; }
			set { food = value; }
		}

		public int? QueueCount
		{
			get { return queueCount; }
			set { queueCount = value; }
		}

		public int? QueueSize
		{
			get { return queueSize; }
			set { queueSize = value; }
		}

		public float? WeaponRange
		{
			get { return weaponRange; }
			set { weaponRange = value; }
		}

		public float? Radar
		{
			get { return radar; }
			set { radar = value; }
		}

		public string RadarFilters
		{
			get { return radarFilters; }
			set { radarFilters = value; }
		}

		public float? Height
		{
			get { return height; }
			set { height = value; }
		}
	}

	/// <summary>
	/// Damage-response settings. Every number here is a non-nullable int, so an unset field reads 0
	/// and cannot be told apart from an explicit 0, unlike BehaviorModification's nullable values.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BehaviorDamageResponse
	{
		/// <summary>
		/// A small class, not an enum, that pairs a string index with an int value. Both are set
		/// only through their properties.
		/// </summary>
		public class KindEnum
		{
			private string kindIndex;
			private int kindValue;

			public string index
			{
				get { return kindIndex; }
				set { kindIndex = value; }
			}

			public int value
			{
				get { return kindValue; }
				set { kindValue = value; }
			}
		}

		private int chance;
		private int modifyAmount;
		private int clampMinimum;
		private string handled;
		private int minimum;
		/// <summary>
		/// Null until assigned. Several entries may share the same index string.
		/// </summary>
		private List<KindEnum> kind;

		public int Chance
		{
			get { return chance; }
			set { chance = value; }
		}

		public int ModifyAmount
		{
			get { return modifyAmount; }
			set { modifyAmount = value; }
		}

		public int ClampMinimum
		{
			get { return clampMinimum; }
			set { clampMinimum = value; }
		}

		public string Handled
		{
			get { return handled; }
			set { handled = value; }
		}

		public int Minimum
		{
			get { return minimum; }
			set { minimum = value; }
		}

		public List<KindEnum> Kind
		{
			get { return kind; }
			set { kind = value; }
		}
	}

	/// <summary>
	/// Cost attached to a buff, or to BDeathResponse. Charge and Cooldown are each a wrapped link
	/// string, and Vital is an index/value pair.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BehaviorCost
	{
		/// <summary>
		/// Holds one link string. Charge and Cooldown each need their own wrapper instance, and
		/// both stay null until assigned.
		/// </summary>
		public class LinkWrapper
		{
			private string link;

			public string Link
			{
				get { return link; }
				set { link = value; }
			}
		}

		private LinkWrapper charge;
		private LinkWrapper cooldown;
		private BehaviorIndexValue vital;

		public LinkWrapper Charge
		{
			get { return charge; }
			set { charge = value; }
		}

		public LinkWrapper Cooldown
		{
			get { return cooldown; }
			set { cooldown = value; }
		}

		public BehaviorIndexValue Vital
		{
			get { return vital; }
			set { vital = value; }
		}
	}

	/// <summary>
	/// Holds only a Cost. It is null until assigned.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BehaviorDeathResponse
	{
		private BehaviorCost cost;

		public BehaviorCost Cost
		{
			get { return cost; }
			set { cost = value; }
		}
	}

	/// <summary>
	/// Top-level buff record built from an XmlElement. The base class receives the element, and
	/// every buff-specific field here starts at its default until a property setter assigns it.
	/// </summary>
	public class CBehaviorBuff : BehaviorData
	{
		/// <summary>
		/// Nullable, so an unassigned alignment reads null rather than the enum's first member.
		/// </summary>
		private BehaviorAlignment? alignment;
		private List<BehaviorBuffFlags> buffFlags;
		/// <summary>
		/// A single string here, while _RemoveValidatorArray below is a list of BehaviorString.
		/// </summary>
		private string disableValidatorArray;
		private BehaviorDamageResponse damageResponse;
		private BehaviorDisplayCountdown displayCountdown;
		/// <summary>
		/// Nullable float. Null stays apart from a duration of 0.
		/// </summary>
		private float? duration;
		private int? durationBonusMax;
		private int? durationBonusMin;
		private int? durationRandomMax;
		private string expireEffect;
		private string editorCategories;
		private List<BehaviorInfoFlags> infoFlags;
		private string infoIcon;
		private int? infoTooltipPriority;
		private string killCredit;
		/// <summary>
		/// Nullable. Nothing in this class checks it against the range of any other value.
		/// </summary>
		private int? maxStackCount;
		private string periodicEffect;
		private string player;
		private string timeScaleSource;
		/// <summary>
		/// Holds a reference, so two buffs given the same BehaviorModification instance will see
		/// each other's edits.
		/// </summary>
		private BehaviorModification modification;
		private string initialEffect;
		private string refreshEffect;
		private string requirements;
		private string tooltip;
		/// <summary>
		/// Period and PeriodCount are stored separately. This class does not compute one from the
		/// other.
		/// </summary>
		private float? period;
		private int? periodCount;
		private string aiNotifyEffect;
		private List<BehaviorString> removeValidatorArray;
		private BehaviorCost cost;
		private BehaviorDeathResponse deathResponse;

		/// <summary>
		/// The body is empty. Everything about the element is left to the base constructor, and the
		/// fields declared here keep their defaults.
		/// </summary>
		public CBehaviorBuff(XmlElement data) : base(data)
        {

        }

		/// <summary>
		/// All the buff-specific properties are plain get/set pairs over the fields above. None of
		/// them validates, copies or converts its value.
		/// </summary>
		public BehaviorAlignment? _Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		/// <summary>
		/// Returns the stored list, which is null until a list is assigned.
		/// </summary>
		public List<BehaviorBuffFlags> _BuffFlags
		{
			get { return buffFlags; }
			set { buffFlags = value; }
		}

		public string _DisableValidatorArray
		{
			get { return disableValidatorArray; }
			set { disableValidatorArray = value; }
		}

		public BehaviorDamageResponse _DamageResponse
		{
			get { return damageResponse; }
			set { damageResponse = value; }
		}

		public BehaviorDisplayCountdown _DisplayCountdown
		{
			get { return displayCountdown; }
			set { displayCountdown = value; }
		}

		public float? _Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		public int? _DurationBonusMax
		{
			get { return durationBonusMax; }
			set { durationBonusMax = value; }
		}

		public int? _DurationBonusMin
		{
			get { return durationBonusMin; }
			set { durationBonusMin = value; }
		}

		public int? _DurationRandomMax
		{
			get { return durationRandomMax; }
			set { durationRandomMax = value; }
		}

		public string _ExpireEffect
		{
			get { return expireEffect; }
			set { expireEffect = value; }
		}

		public string _EditorCategories
		{
			get { return editorCategories; }
			set { editorCategories = value; }
		}

		public List<BehaviorInfoFlags> _InfoFlags
		{
			get { return infoFlags; }
			set { infoFlags = value; }
		}

		public string _InfoIcon
		{
			get { return infoIcon; }
			set { infoIcon = value; }
		}

		public int? _InfoTooltipPriority
		{
			get { return infoTooltipPriority; }
			set { infoTooltipPriority = value; }
		}

		public string _KillCredit
		{
			get { return killCredit; }
			set { killCredit = value; }
		}

		public int? _MaxStackCount
		{
			get { return maxStackCount; }
			set { maxStackCount = value; }
		}

		public string _PeriodicEffect
		{
			get { return periodicEffect; }
			set { periodicEffect = value; }
		}

		public string _Player
		{
			get { return player; }
			set { player = value; }
		}

		public string _TimeScaleSource
		{
			get { return timeScaleSource; }
			set { timeScaleSource = value; }
		}

		public BehaviorModification _Modification
		{
			get { return modification; }
			set { modification = value; }
		}

		public string _InitialEffect
		{
			get { return initialEffect; }
			set { initialEffect = value; }
		}

		public string _RefreshEffect
		{
			get { return refreshEffect; }
			set { refreshEffect = value; }
		}

		public string _Requirements
		{
			get { return requirements; }
			set { requirements = value; }
		}

		public string _Tooltip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}

		public float? _Period
		{
			get { return period; }
			set { period = value; }
		}

		public int? _PeriodCount
		{
			get { return periodCount; }
			set { periodCount = value; }
		}

		public string _AINotifyEffect
		{
			get { return aiNotifyEffect; }
			set { aiNotifyEffect = value; }
		}

		/// <summary>
		/// Returns the stored list rather than a copy, so changes through it go straight into this
		/// buff.
		/// </summary>
		public List<BehaviorString> _RemoveValidatorArray
		{
			get { return removeValidatorArray; }
			set { removeValidatorArray = value; }
		}

		/// <summary>
		/// Shares the BehaviorCost type with BDeathResponse.Cost. Assigning the same instance to
		/// both links them.
		/// </summary>
		public BehaviorCost _Cost
		{
			get { return cost; }
			set { cost = value; }
		}

		/// <summary>
		/// This is the top-level BehaviorDeathResponse, not BehaviorModification.BDeathResponse.
		/// The two types are not interchangeable.
		/// </summary>
		public BehaviorDeathResponse _DeathResponse
		{
			get { return deathResponse; }
			set { deathResponse = value; }
		}
	}
}
