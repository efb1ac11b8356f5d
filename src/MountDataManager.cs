/*
 * Loads mount definitions from a CSV table into GameMounts on a singleton, from a bundled asset in
 * the editor or from a server string. Rows are read by column index, blank cells keep their
 * defaults, and rows are kept only if their A/B test group is accepted. Each MountData resolves
 * its resource and spell by name when constructed, so ResourceDataManager and CharacterDataManager
 * must be loaded before parsing. MountData also sets up a mount's icon sprite and its animated
 * preview through MountAssetManager.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class MountDataManager : BanditsSingleton<MountDataManager>
{
    public TextAsset MountCSV;

    public List<MountData> GameMounts { get; private set; }

    /// <summary>
    /// Only the editor reads the bundled asset. In builds GameMounts stays null until ParseServer
    /// is called.
    /// </summary>
    public void ParseLocal()
    {
        if (Application.isEditor)
        {
            ParseMounts(MountCSV.text);
        }
    }

    public void ParseServer(string mountText)
    {
        ParseMounts(mountText);
    }

    /// <summary>
    /// Rebuilds GameMounts from scratch and skips the header row. The id, level and cost columns
    /// must hold integers whenever they are non-blank.
    /// </summary>
    private void ParseMounts(string csvText)
    {
        GameMounts = new List<MountData>();
        
        List<List<string>> mountData = CSVParser.Parse(csvText);
        
        for (int i = 1; i < mountData.Count; ++i)
        {
            int id = 0;
            string name = null;
            int requiresLevel = 0;
            string resource = null;
            int cost = 0;
            string spell = null;
            string icon = null;
            string localizationKey = null;
            string localizationSpecies = null;
            string abTestName = null;
            string abTestGroup = null;

            List<string> mountLine = mountData[i];
            for (int j = 0; j < mountLine.Count; ++j)
            {
                if (mountLine[j].Length == 0)
                {
                    continue;
                }
                
                switch (j)
                {
                    case 0:
                        id = int.Parse(mountLine[j]);
                        break;
                    case 1: 
                        name = mountLine[j];
                        break;
                    case 2:
                        requiresLevel = int.Parse(mountLine[j]);
                        break;
                    case 3:
                        resource = mountLine[j];
                        break;
                    case 4:
                        cost = int.Parse(mountLine[j]);
                        break;
                    case 5:
                        spell = mountLine[j];
                        break;
                    case 6:
                        icon = mountLine[j];
                        break;
                    case 7:
                        localizationKey = mountLine[j];
                        break;
                    case 8:
                        localizationSpecies = mountLine[j];
                        break;
                    case 9:
                        abTestName = mountLine[j];
                        break;
                    case 10:
                        abTestGroup = mountLine[j];
                        break;
                }
            }

            // The A/B filter uses the table name "Mounts". Rejected rows are not added.
            if (KongregateManager.Instance.CheckABTestGroup(abTestName, "Mounts", abTestGroup))
            {
                GameMounts.Add(new MountData(id, name, requiresLevel, resource, cost, spell, icon, localizationKey, localizationSpecies));
            }
        }
    }

    /// <summary>
    /// Matches on the table Name; returns the first match, or null.
    /// </summary>
    public MountData FindMount(string name)
    {
        return GameMounts.Find(x => x.Name.Equals(name));
    }

    public class MountData
    {
        private string localizationKey;
        private string localizationSpecies;

        public MountData(int id, string name, int requiresLevel, string resource, int cost, string spell, string icon, string localizationKey, string localizationSpecies)
        {
            ID = id;
            Name = name;
            RequiresLevel = requiresLevel;
            // The resource and spell names are looked up once, here, and the results are kept on
            // the mount.
            Resource = ResourceDataManager.Instance.FindResource(resource);
            Cost = cost;
            SpellData = CharacterDataManager.Instance.FindCommonSpell(spell);
            this.localizationKey = localizationKey;
            this.localizationSpecies = localizationSpecies;
            Icon = icon;
        }

        public int ID { get; private set; }

        public string Name { get; private set; }

        public int RequiresLevel { get; private set; }

        public ResourceDataManager.ResourceData Resource { get; private set; }

        public int Cost { get; private set; }

        public CharacterDataManager.SpellData SpellData { get; private set; }

        public string Icon { get; private set; }

        public string LocalizedName
        {
            get
            {
                return ScriptLocalization.Get("MountNames/" + localizationKey);
            }
        }

        /// <summary>
        /// Comes entirely from the resolved spell, so the spell column must name a spell that
        /// FindCommonSpell can find.
        /// </summary>
        public string LocalizedDescription
        {
            get
            {
                return SpellData.LocalizedDescription;
            }
        }

        public string LocalizedSpecies
        {
            get
            {
                return ScriptLocalization.Get("MountSpecies/" + localizationSpecies);
            }
        }

        /// <summary>
        /// The sprite is set inside the callback, so it changes whenever FetchSpriteCollection
        /// invokes it, using the Icon name within the fetched collection.
        /// </summary>
        public void SetIcon(tk2dSprite spriteToSet)
        {
            MountAssetManager.Instance.FetchSpriteCollection(Name, (tk2dSpriteCollectionData data) => {
                spriteToSet.SetSprite(data, Icon);
            });
        }

        /// <summary>
        /// Clears the animation, assigns the mount's skeleton data and lowercased skin (for example
        /// "Horse" becomes "horse"), and toggles the object to re-enable it. Reset rebuilds the
        /// skeleton, then the "icon" animation is applied with a zero-time Update and a LateUpdate
        /// so the pose appears at once.
        /// </summary>
        public void SetAnimation(SkeletonAnimation skeletonAnimation)
        {
            skeletonAnimation.AnimationName = null;

            MountAssetManager.Instance.FindHeadFrontAnimationData(Name, (SkeletonDataAsset asset) => {
                skeletonAnimation.skeletonDataAsset = asset;
            });

            skeletonAnimation.initialSkinName = Name.ToLower();
            
            skeletonAnimation.gameObject.SetActive(false);
            skeletonAnimation.gameObject.SetActive(true);
            
            skeletonAnimation.Reset();
            
            skeletonAnimation.AnimationName = "icon";
            skeletonAnimation.Update(0f);
            skeletonAnimation.LateUpdate();
        }
    }
}
