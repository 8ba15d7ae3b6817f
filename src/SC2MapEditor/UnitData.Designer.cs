namespace SC2MapEditor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    [DefaultProperty("_Name")]
    [Serializable]
    public class UnitData : IXmlSerializable
    {
        private string id;
        private string parentName;
        private int default_;
        private bool Modified;
        private XmlElement XMLData;
        private string aiEvaluateAlias;
        private string leaderAlias;
        private string selectAlias;
        private string glossaryAlias;
        private string techAlias;
        private string name;
        private string description;
        private float deathRevealRadius;
        private float deathRevealDuration;
        private string fogVisibility;
        private float facing;
        private UnitRace race;
        private UnitDefaultAcquireLevel defaultAcquireLevel;
        private UnitResponse response;
        private string mob;
        private float lifeStart;
        private float lifeMax;
        private float lifeArmor;
        private string lifeArmorName;
        private float lifeRegenRate;
        private float shieldsStart;
        private float shieldsMax;
        private float shieldArmor;
        private string shieldArmorName;
        private float shieldRegenRate;
        private float shieldRegenDelay;
        private float energyStart;
        private float energyMax;
        private float energyRegenRate;
        private float speed;
        private float speedMultiplierCreep;
        private float acceleration;
        private float deceleration;
        private float lateralAcceleration;
        private float turningRate;
        private float stationaryTurningRate;
        private float food;
        private float costResource;
        private float repairTime;
        private float attackTargetPriority;
        private float aiOverideTargetPriority;
        private float damageDealtXP;
        private float damageTakenXP;
        private float killXP;
        private float radius;
        private float separationRadius;
        private float innerRadius;
        private float minimapRadius;
        private float cargoSize;
        private float scoreMake;
        private float scoreKill;
        private string scoreResult;
        private float subgroupPriority;
        private float aiEvalFactor;
        private float sight;
        private string abilArray;
        private string behaviorArray;
        private string layoutButtons;
        private string item;
        private string powerupEffect;
        private string cooldown;
        private string charge;
        private ResourceState resourceState;
        private UnitResource resourceType;
        private string editorCategories;
        private string glossaryCategory;
        private string glossaryPriority;
        private string glossaryStrongArray;
        private string glossaryWeakArray;
        private string techTreeUnlockedUnitArray;
        private string weaponArray;
        private string tacticalAIFilters;
        private string mass;
        private string tacticalAI;
        private string tacticalAIThink;
        private string tacticalAIRange;
        private string reviveType;
        private string mover;
        private float occludeHeight;
        private float pawnItemReduction;
        private string fidget;
        private string changeArray;
        private float tauntDuration;
        private float height;
        private float visionHeight;
        private string subgroupAlias;
        private string killDisplay;
        private string footprint;
        private string placementFootprint;
        private string equipmentArray;
        private float strafeRadius;
        private string builtOn;
        private string resourceDropOff;
        private string techAliasArray;
        private float addOnOffsetX;
        private float addOnOffsetY;
        private string addedOnArray;
        private string deadFootprint;
        private float deathTime;
        private List<UnitFlagList> flagArray;
        private List<UnitAttributes> attributes;
        private List<UnitPlaneArray> planeArray;
        private List<EditorFlags> editorFlags;
        private List<UnitCollide> collide;

        public string _AIEvaluateAlias
        {
            get
            {
                return aiEvaluateAlias;
            }
            set
            {
                aiEvaluateAlias = value;
            }
        }

        public string _LeaderAlias
        {
            get
            {
                return leaderAlias;
            }
            set
            {
                leaderAlias = value;
            }
        }

        public string _SelectAlias
        {
            get
            {
                return selectAlias;
            }
            set
            {
                selectAlias = value;
            }
        }

        public string _GlossaryAlias
        {
            get
            {
                return glossaryAlias;
            }
            set
            {
                glossaryAlias = value;
            }
        }

        public string _TechAlias
        {
            get
            {
                return techAlias;
            }
            set
            {
                techAlias = value;
            }
        }

        [System.ComponentModel.Category("Main")]
        public string _Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [System.ComponentModel.Category("Main")]
        public string _Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public float _DeathRevealRadius
        {
            get
            {
                return deathRevealRadius;
            }
            set
            {
                deathRevealRadius = value;
            }
        }

        public float _DeathRevealDuration
        {
            get
            {
                return deathRevealDuration;
            }
            set
            {
                deathRevealDuration = value;
            }
        }

        public string _FogVisibility
        {
            get
            {
                return fogVisibility;
            }
            set
            {
                fogVisibility = value;
            }
        }

        public float _Facing
        {
            get
            {
                return facing;
            }
            set
            {
                facing = value;
            }
        }

        [System.ComponentModel.Category("Main")]
        public UnitRace _Race
        {
            get
            {
                return race;
            }
            set
            {
                race = value;
            }
        }

        public UnitDefaultAcquireLevel _DefaultAcquireLevel
        {
            get
            {
                return defaultAcquireLevel;
            }
            set
            {
                defaultAcquireLevel = value;
            }
        }

        public UnitResponse _Response
        {
            get
            {
                return response;
            }
            set
            {
                response = value;
            }
        }

        public string _Mob
        {
            get
            {
                return mob;
            }
            set
            {
                mob = value;
            }
        }

        [System.ComponentModel.Category("Main")]
        public float _LifeStart
        {
            get
            {
                return lifeStart;
            }
            set
            {
                lifeStart = value;
            }
        }

        [System.ComponentModel.Category("Main")]
        public float _LifeMax
        {
            get
            {
                return lifeMax;
            }
            set
            {
                lifeMax = value;
            }
        }

        [System.ComponentModel.Category("Main")]
        public float _LifeArmor
        {
            get
            {
                return lifeArmor;
            }
            set
            {
                lifeArmor = value;
            }
        }

        public string _LifeArmorName
        {
            get
            {
                return lifeArmorName;
            }
            set
            {
                lifeArmorName = value;
            }
        }

        public float _LifeRegenRate
        {
            get
            {
                return lifeRegenRate;
            }
            set
            {
                lifeRegenRate = value;
            }
        }

        public float _ShieldsStart
        {
            get
            {
                return shieldsStart;
            }
            set
            {
                shieldsStart = value;
            }
        }

        public float _ShieldsMax
        {
            get
            {
                return shieldsMax;
            }
            set
            {
                shieldsMax = value;
            }
        }

        public float _ShieldArmor
        {
            get
            {
                return shieldArmor;
            }
            set
            {
                shieldArmor = value;
            }
        }

        public string _ShieldArmorName
        {
            get
            {
                return shieldArmorName;
            }
            set
            {
                shieldArmorName = value;
            }
        }

        public float _ShieldRegenRate
        {
            get
            {
                return shieldRegenRate;
            }
            set
            {
                shieldRegenRate = value;
            }
        }

        public float _ShieldRegenDelay
        {
            get
            {
                return shieldRegenDelay;
            }
            set
            {
                shieldRegenDelay = value;
            }
        }

        public float _EnergyStart
        {
            get
            {
                return energyStart;
            }
            set
            {
                energyStart = value;
            }
        }

        public float _EnergyMax
        {
            get
            {
                return energyMax;
            }
            set
            {
                energyMax = value;
            }
        }

        public float _EnergyRegenRate
        {
            get
            {
                return energyRegenRate;
            }
            set
            {
                energyRegenRate = value;
            }
        }

        public float _Speed
        {
            get
            {
                return speed;
            }
            set
            {
                speed = value;
            }
        }

        public float _SpeedMultiplierCreep
        {
            get
            {
                return speedMultiplierCreep;
            }
            set
            {
                speedMultiplierCreep = value;
            }
        }

        public float _Acceleration
        {
            get
            {
                return acceleration;
            }
            set
            {
                acceleration = value;
            }
        }

        public float _Deceleration
        {
            get
            {
                return deceleration;
            }
            set
            {
                deceleration = value;
            }
        }

        public float _LateralAcceleration
        {
            get
            {
                return lateralAcceleration;
            }
            set
            {
                lateralAcceleration = value;
            }
        }

        public float _TurningRate
        {
            get
            {
                return turningRate;
            }
            set
            {
                turningRate = value;
            }
        }

        public float _StationaryTurningRate
        {
            get
            {
                return stationaryTurningRate;
            }
            set
            {
                stationaryTurningRate = value;
            }
        }

        public float _Food
        {
            get
            {
                return food;
            }
            set
            {
                food = value;
            }
        }

        public float _CostResource
        {
            get
            {
                return costResource;
            }
            set
            {
                costResource = value;
            }
        }

        public float _RepairTime
        {
            get
            {
                return repairTime;
            }
            set
            {
                repairTime = value;
            }
        }

        public float _AttackTargetPriority
        {
            get
            {
                return attackTargetPriority;
            }
            set
            {
                attackTargetPriority = value;
            }
        }

        public float _AIOverideTargetPriority
        {
            get
            {
                return aiOverideTargetPriority;
            }
            set
            {
                aiOverideTargetPriority = value;
            }
        }

        public float _DamageDealtXP
        {
            get
            {
                return damageDealtXP;
            }
            set
            {
                damageDealtXP = value;
            }
        }

        public float _DamageTakenXP
        {
            get
            {
                return damageTakenXP;
            }
            set
            {
                damageTakenXP = value;
            }
        }

        public float _KillXP
        {
            get
            {
                return killXP;
            }
            set
            {
                killXP = value;
            }
        }

        public float _Radius
        {
            get
            {
                return radius;
            }
            set
            {
                radius = value;
            }
        }

        public float _SeparationRadius
        {
            get
            {
                return separationRadius;
            }
            set
            {
                separationRadius = value;
            }
        }

        public float _InnerRadius
        {
            get
            {
                return innerRadius;
            }
            set
            {
                innerRadius = value;
            }
        }

        public float _MinimapRadius
        {
            get
            {
                return minimapRadius;
            }
            set
            {
                minimapRadius = value;
            }
        }

        public float _CargoSize
        {
            get
            {
                return cargoSize;
            }
            set
            {
                cargoSize = value;
            }
        }

        public float _ScoreMake
        {
            get
            {
                return scoreMake;
            }
            set
            {
                scoreMake = value;
            }
        }

        public float _ScoreKill
        {
            get
            {
                return scoreKill;
            }
            set
            {
                scoreKill = value;
            }
        }

        public string _ScoreResult
        {
            get
            {
                return scoreResult;
            }
            set
            {
                scoreResult = value;
            }
        }

        public float _SubgroupPriority
        {
            get
            {
                return subgroupPriority;
            }
            set
            {
                subgroupPriority = value;
            }
        }

        public float _AIEvalFactor
        {
            get
            {
                return aiEvalFactor;
            }
            set
            {
                aiEvalFactor = value;
            }
        }

        public float _Sight
        {
            get
            {
                return sight;
            }
            set
            {
                sight = value;
            }
        }

        public string _AbilArray
        {
            get
            {
                return abilArray;
            }
            set
            {
                abilArray = value;
            }
        }

        public string _BehaviorArray
        {
            get
            {
                return behaviorArray;
            }
            set
            {
                behaviorArray = value;
            }
        }

        public string _LayoutButtons
        {
            get
            {
                return layoutButtons;
            }
            set
            {
                layoutButtons = value;
            }
        }

        public string _Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }

        public string _PowerupEffect
        {
            get
            {
                return powerupEffect;
            }
            set
            {
                powerupEffect = value;
            }
        }

        public string _Cooldown
        {
            get
            {
                return cooldown;
            }
            set
            {
                cooldown = value;
            }
        }

        public string _Charge
        {
            get
            {
                return charge;
            }
            set
            {
                charge = value;
            }
        }

        public ResourceState _ResourceState
        {
            get
            {
                return resourceState;
            }
            set
            {
                resourceState = value;
            }
        }

        public UnitResource _ResourceType
        {
            get
            {
                return resourceType;
            }
            set
            {
                resourceType = value;
            }
        }

        public string _EditorCategories
        {
            get
            {
                return editorCategories;
            }
            set
            {
                editorCategories = value;
            }
        }

        public string _GlossaryCategory
        {
            get
            {
                return glossaryCategory;
            }
            set
            {
                glossaryCategory = value;
            }
        }

        public string _GlossaryPriority
        {
            get
            {
                return glossaryPriority;
            }
            set
            {
                glossaryPriority = value;
            }
        }

        public string _GlossaryStrongArray
        {
            get
            {
                return glossaryStrongArray;
            }
            set
            {
                glossaryStrongArray = value;
            }
        }

        public string _GlossaryWeakArray
        {
            get
            {
                return glossaryWeakArray;
            }
            set
            {
                glossaryWeakArray = value;
            }
        }

        public string _TechTreeUnlockedUnitArray
        {
            get
            {
                return techTreeUnlockedUnitArray;
            }
            set
            {
                techTreeUnlockedUnitArray = value;
            }
        }

        public string _WeaponArray
        {
            get
            {
                return weaponArray;
            }
            set
            {
                weaponArray = value;
            }
        }

        public string _TacticalAIFilters
        {
            get
            {
                return tacticalAIFilters;
            }
            set
            {
                tacticalAIFilters = value;
            }
        }

        public string _Mass
        {
            get
            {
                return mass;
            }
            set
            {
                mass = value;
            }
        }

        public string _TacticalAI
        {
            get
            {
                return tacticalAI;
            }
            set
            {
                tacticalAI = value;
            }
        }

        public string _TacticalAIThink
        {
            get
            {
                return tacticalAIThink;
            }
            set
            {
                tacticalAIThink = value;
            }
        }

        public string _TacticalAIRange
        {
            get
            {
                return tacticalAIRange;
            }
            set
            {
                tacticalAIRange = value;
            }
        }

        public string _ReviveType
        {
            get
            {
                return reviveType;
            }
            set
            {
                reviveType = value;
            }
        }

        public string _Mover
        {
            get
            {
                return mover;
            }
            set
            {
                mover = value;
            }
        }

        public float _OccludeHeight
        {
            get
            {
                return occludeHeight;
            }
            set
            {
                occludeHeight = value;
            }
        }

        public float _PawnItemReduction
        {
            get
            {
                return pawnItemReduction;
            }
            set
            {
                pawnItemReduction = value;
            }
        }

        public string _Fidget
        {
            get
            {
                return fidget;
            }
            set
            {
                fidget = value;
            }
        }

        public string _ChangeArray
        {
            get
            {
                return changeArray;
            }
            set
            {
                changeArray = value;
            }
        }

        public float _TauntDuration
        {
            get
            {
                return tauntDuration;
            }
            set
            {
                tauntDuration = value;
            }
        }

        public float _Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        public float _VisionHeight
        {
            get
            {
                return visionHeight;
            }
            set
            {
                visionHeight = value;
            }
        }

        public string _SubgroupAlias
        {
            get
            {
                return subgroupAlias;
            }
            set
            {
                subgroupAlias = value;
            }
        }

        public string _KillDisplay
        {
            get
            {
                return killDisplay;
            }
            set
            {
                killDisplay = value;
            }
        }

        public string _Footprint
        {
            get
            {
                return footprint;
            }
            set
            {
                footprint = value;
            }
        }

        public string _PlacementFootprint
        {
            get
            {
                return placementFootprint;
            }
            set
            {
                placementFootprint = value;
            }
        }

        public string _EquipmentArray
        {
            get
            {
                return equipmentArray;
            }
            set
            {
                equipmentArray = value;
            }
        }

        public float _StrafeRadius
        {
            get
            {
                return strafeRadius;
            }
            set
            {
                strafeRadius = value;
            }
        }

        public string _BuiltOn
        {
            get
            {
                return builtOn;
            }
            set
            {
                builtOn = value;
            }
        }

        public string _ResourceDropOff
        {
            get
            {
                return resourceDropOff;
            }
            set
            {
                resourceDropOff = value;
            }
        }

        public string _TechAliasArray
        {
            get
            {
                return techAliasArray;
            }
            set
            {
                techAliasArray = value;
            }
        }

        public float _AddOnOffsetX
        {
            get
            {
                return addOnOffsetX;
            }
            set
            {
                addOnOffsetX = value;
            }
        }

        public float _AddOnOffsetY
        {
            get
            {
                return addOnOffsetY;
            }
            set
            {
                addOnOffsetY = value;
            }
        }

        public string _AddedOnArray
        {
            get
            {
                return addedOnArray;
            }
            set
            {
                addedOnArray = value;
            }
        }

        public string _DeadFootprint
        {
            get
            {
                return deadFootprint;
            }
            set
            {
                deadFootprint = value;
            }
        }

        public float _DeathTime
        {
            get
            {
                return deathTime;
            }
            set
            {
                deathTime = value;
            }
        }

        [System.ComponentModel.Category("Lists")]
        public List<UnitFlagList> _FlagArray
        {
            get
            {
                return flagArray;
            }
            set
            {
                flagArray = value;
            }
        }

        [System.ComponentModel.Category("Lists")]
        public List<UnitAttributes> _Attributes
        {
            get
            {
                return attributes;
            }
            set
            {
                attributes = value;
            }
        }

        [System.ComponentModel.Category("Lists")]
        public List<UnitPlaneArray> _PlaneArray
        {
            get
            {
                return planeArray;
            }
            set
            {
                planeArray = value;
            }
        }

        [System.ComponentModel.Category("Lists")]
        public List<EditorFlags> _EditorFlags
        {
            get
            {
                return editorFlags;
            }
            set
            {
                editorFlags = value;
            }
        }

        [System.ComponentModel.Category("Lists")]
        public List<UnitCollide> _Collide
        {
            get
            {
                return collide;
            }
            set
            {
                collide = value;
            }
        }

        [Category("Main")]
        public string _id
        {
            get
            {
                return id;
            }
        }

        [Category("Main")]
        public string _parent
        {
            get
            {
                return parentName;
            }
        }

        public UnitData(XmlElement unit)
        {
            XMLData = unit;
            id = unit.Attributes["id"].Value;
            if (unit.Attributes["parent"] != null)
                parentName = unit.Attributes["parent"].Value;

            _FlagArray = new System.Collections.Generic.List<UnitFlagList>();
            _Attributes = new System.Collections.Generic.List<UnitAttributes>();
            _PlaneArray = new System.Collections.Generic.List<UnitPlaneArray>();
            _EditorFlags = new System.Collections.Generic.List<EditorFlags>();
            _Collide = new System.Collections.Generic.List<UnitCollide>();

            foreach (XmlNode node in unit.ChildNodes)
            {
                string nodename = node.Name;
                if (nodename == "CardLayouts"
                        || nodename == "PowerupCost"
                        || nodename == "#comment") continue;

                var p = this.GetType().GetProperty("_" + nodename);
                if (p != null)
                {
                    if (p.PropertyType == typeof(string))
                    {
                        if (node.Attributes["value"] != null)
                            p.SetValue(this, node.Attributes["value"].Value, null);
                        else
                            continue;
                    }
                    else if (p.PropertyType == typeof(float))
                        p.SetValue(this, float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture), null);
                    else if (typeof(Enum).IsAssignableFrom(p.PropertyType))
                    {
                        try
                        {
                            p.SetValue(this, Enum.Parse(p.PropertyType, node.Attributes["value"].Value), null);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Enum Parse exception:" + ex.Message + " " + ex.InnerException);
                        }
                    }
                    else if (p.PropertyType.IsGenericType)
                    {
                        //creating a list; value 0 clears an inherited flag, so it is not added
                        if (node.Attributes["value"] != null && node.Attributes["value"].Value == "0")
                            continue;
                        Type itemtype = p.PropertyType.GetGenericArguments()[0];
                        Object value = Enum.Parse(itemtype, node.Attributes["index"].Value);
                        ((System.Collections.IList)p.GetValue(this, null)).Add(value);
                    }
                }
                else
                {   
                    //unsupported tag
                    MessageBox.Show("Unsupported XML tag: " + nodename);
                }
            }
        }
        public XmlElement GetXMLData()
        {
            XmlDocument doc = XMLData.OwnerDocument;
            XmlElement unit = doc.CreateElement("CUnit");
            unit.Attributes.Append(doc.CreateAttribute("id"));
            unit.Attributes["id"].Value = this._id;
            if (this._parent != null)
            {
                unit.Attributes.Append(doc.CreateAttribute("parent"));
                unit.Attributes["parent"].Value = this._parent;
            }

            Type type = this.GetType();
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                // id and parent, read-only, are written as attributes above
                if (property.GetValue(this, null) == null || !property.CanWrite)
                    continue;
                // a number or enum absent from the source and still zero is left to the parent
                else if (property.PropertyType.IsValueType && XMLData[property.Name.Substring(1)] == null
                    && property.GetValue(this, null).Equals(Activator.CreateInstance(property.PropertyType)))
                    continue;
                else if (property.PropertyType == typeof(string)
                    || property.PropertyType == typeof(float))
                {
                    XmlElement node = doc.CreateElement(property.Name.Substring(1));
                    XmlAttribute attribute = doc.CreateAttribute("value");
                    attribute.Value = Convert.ToString(property.GetValue(this, null), CultureInfo.InvariantCulture);
                    node.Attributes.Append(attribute);
                    unit.AppendChild(node);
                }
                else if (typeof(Enum).IsAssignableFrom(property.PropertyType))
                {
                    XmlElement node = doc.CreateElement(property.Name.Substring(1));
                    XmlAttribute attribute = doc.CreateAttribute("value");
                    attribute.Value = Enum.GetName(property.PropertyType, property.GetValue(this, null));
                    node.Attributes.Append(attribute);
                    unit.AppendChild(node);
                }
                else if (property.PropertyType.IsGenericType)
                {
                    Type itemtype = property.PropertyType.GetGenericArguments()[0];
                    var list = (System.Collections.IList)property.GetValue(this, null);
                    foreach (Object item in list)
                    {
                        XmlElement node = doc.CreateElement(property.Name.Substring(1));
                        XmlAttribute attribute = doc.CreateAttribute("index");
                        attribute.Value = Enum.GetName(itemtype, item);
                        node.Attributes.Append(attribute);
                        attribute = doc.CreateAttribute("value");
                        attribute.Value = "1";
                        node.Attributes.Append(attribute);
                        unit.AppendChild(node);
                    }
                    // flags cleared in the source with value 0 stay cleared unless set again
                    foreach (XmlElement old in XMLData.SelectNodes(property.Name.Substring(1) + "[@value='0']"))
                        if (!list.Contains(Enum.Parse(itemtype, old.GetAttribute("index"))))
                            unit.AppendChild(old.CloneNode(true));
                }
            }
            return unit;

        }
        public static void ProcessUnitData(Sc2EditorTreeNode RootNode, Sc2EditorXmlDocument UnitsDocument, Sc2EditorXmlDocument ModelDocument)
        {
            foreach (KeyValuePair<string, XmlElement> e in UnitsDocument.Entries)
            {
                Sc2EditorTreeNode n = GetUnitDataNode(e.Value, "UnitData", UnitsDocument, ModelDocument);
                RootNode.Nodes.Add(n);
                UnitData data = new UnitData(e.Value);
                n.BindToObject(data);
            }
        }

        private static Sc2EditorTreeNode GetUnitDataNode(XmlNode DataNode, string DataName, Sc2EditorXmlDocument UnitsDocument, Sc2EditorXmlDocument ModelDocument)
        {
            string unitid = DataNode.Attributes["id"].Value;
            Sc2EditorTreeNode n = new Sc2EditorTreeNode(DataName, unitid);
            XmlElement unitModel = ModelDocument.GetElement(unitid);
            if (unitModel != null)
            {
                if (unitModel.HasAttribute("parent") && unitModel.HasAttribute("Race"))
                {
                    if (unitModel.Attributes["parent"].Value == "Unit")
                    {
                        n.MPath = new ModelPath("units", unitModel.Attributes["Race"].Value, unitid);
                    }
                }
            }
            return n;
        }
        #region IXmlSerializable members
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
