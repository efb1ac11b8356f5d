using UnityEngine;
using System;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static string Get (string Term, bool FixForRTL=false)	{ return LocalizationManager.GetTermTranslation(Term,FixForRTL); }

		

		public static partial class AbilityDescriptions {

			public static string AceOfClubs {
				get { return ScriptLocalization.Get("AbilityDescriptions/AceOfClubs"); }
			}
			public static string AceOfDiamonds {
				get { return ScriptLocalization.Get("AbilityDescriptions/AceOfDiamonds"); }
			}
			public static string AceofHearts {
				get { return ScriptLocalization.Get("AbilityDescriptions/AceofHearts"); }
			}
			public static string AceOfSpades {
				get { return ScriptLocalization.Get("AbilityDescriptions/AceOfSpades"); }
			}
			public static string AllIn {
				get { return ScriptLocalization.Get("AbilityDescriptions/AllIn"); }
			}
			public static string Ambush {
				get { return ScriptLocalization.Get("AbilityDescriptions/Ambush"); }
			}
			public static string AncientArrowhead {
				get { return ScriptLocalization.Get("AbilityDescriptions/AncientArrowhead"); }
			}
			public static string AncientShell {
				get { return ScriptLocalization.Get("AbilityDescriptions/AncientShell"); }
			}
			public static string AnteUp {
				get { return ScriptLocalization.Get("AbilityDescriptions/AnteUp"); }
			}
			public static string ArtfulDodgerA {
				get { return ScriptLocalization.Get("AbilityDescriptions/ArtfulDodgerA"); }
			}
			public static string ArtfulDodgerB {
				get { return ScriptLocalization.Get("AbilityDescriptions/ArtfulDodgerB"); }
			}
			public static string Artifice {
				get { return ScriptLocalization.Get("AbilityDescriptions/Artifice"); }
			}
			public static string AssessInjuries {
				get { return ScriptLocalization.Get("AbilityDescriptions/AssessInjuries"); }
			}
			public static string Authority {
				get { return ScriptLocalization.Get("AbilityDescriptions/Authority"); }
			}
			public static string BadTarget {
				get { return ScriptLocalization.Get("AbilityDescriptions/BadTarget"); }
			}
			public static string BarricadeA {
				get { return ScriptLocalization.Get("AbilityDescriptions/BarricadeA"); }
			}
			public static string BarricadeB {
				get { return ScriptLocalization.Get("AbilityDescriptions/BarricadeB"); }
			}
			public static string Berserker {
				get { return ScriptLocalization.Get("AbilityDescriptions/Berserker"); }
			}
			public static string BeStill {
				get { return ScriptLocalization.Get("AbilityDescriptions/BeStill"); }
			}
			public static string Bison {
				get { return ScriptLocalization.Get("AbilityDescriptions/Bison"); }
			}
			public static string Blackout {
				get { return ScriptLocalization.Get("AbilityDescriptions/Blackout"); }
			}
			public static string Blackout2 {
				get { return ScriptLocalization.Get("AbilityDescriptions/Blackout2"); }
			}
			public static string BlastingPowder {
				get { return ScriptLocalization.Get("AbilityDescriptions/BlastingPowder"); }
			}
			public static string Block {
				get { return ScriptLocalization.Get("AbilityDescriptions/Block"); }
			}
			public static string BloodyFortune {
				get { return ScriptLocalization.Get("AbilityDescriptions/BloodyFortune"); }
			}
			public static string BoneRattler {
				get { return ScriptLocalization.Get("AbilityDescriptions/BoneRattler"); }
			}
			public static string Bonk {
				get { return ScriptLocalization.Get("AbilityDescriptions/Bonk"); }
			}
			public static string Boost {
				get { return ScriptLocalization.Get("AbilityDescriptions/Boost"); }
			}
			public static string Booster {
				get { return ScriptLocalization.Get("AbilityDescriptions/Booster"); }
			}
			public static string BrokenArrow {
				get { return ScriptLocalization.Get("AbilityDescriptions/BrokenArrow"); }
			}
			public static string Bruise {
				get { return ScriptLocalization.Get("AbilityDescriptions/Bruise"); }
			}
			public static string Buckfoot {
				get { return ScriptLocalization.Get("AbilityDescriptions/Buckfoot"); }
			}
			public static string Buckshank {
				get { return ScriptLocalization.Get("AbilityDescriptions/Buckshank"); }
			}
			public static string Charge_ {
				get { return ScriptLocalization.Get("AbilityDescriptions/Charge!"); }
			}
			public static string ChargedA {
				get { return ScriptLocalization.Get("AbilityDescriptions/ChargedA"); }
			}
			public static string ChargedB {
				get { return ScriptLocalization.Get("AbilityDescriptions/ChargedB"); }
			}
			public static string Cleanse {
				get { return ScriptLocalization.Get("AbilityDescriptions/Cleanse"); }
			}
			public static string CleanUp {
				get { return ScriptLocalization.Get("AbilityDescriptions/CleanUp"); }
			}
			public static string ComeAtMe {
				get { return ScriptLocalization.Get("AbilityDescriptions/ComeAtMe"); }
			}
			public static string Confiscate {
				get { return ScriptLocalization.Get("AbilityDescriptions/Confiscate"); }
			}
			public static string Confuse {
				get { return ScriptLocalization.Get("AbilityDescriptions/Confuse"); }
			}
			public static string ConfuseAttack {
				get { return ScriptLocalization.Get("AbilityDescriptions/ConfuseAttack"); }
			}
			public static string ConfuseTrigger {
				get { return ScriptLocalization.Get("AbilityDescriptions/ConfuseTrigger"); }
			}
			public static string Counter {
				get { return ScriptLocalization.Get("AbilityDescriptions/Counter"); }
			}
			public static string CounterAttack {
				get { return ScriptLocalization.Get("AbilityDescriptions/CounterAttack"); }
			}
			public static string Cover {
				get { return ScriptLocalization.Get("AbilityDescriptions/Cover"); }
			}
			public static string Crackdown {
				get { return ScriptLocalization.Get("AbilityDescriptions/Crackdown"); }
			}
			public static string Crank {
				get { return ScriptLocalization.Get("AbilityDescriptions/Crank"); }
			}
			public static string Crush {
				get { return ScriptLocalization.Get("AbilityDescriptions/Crush"); }
			}
			public static string CrystallineDice {
				get { return ScriptLocalization.Get("AbilityDescriptions/CrystallineDice"); }
			}
			public static string Cunning {
				get { return ScriptLocalization.Get("AbilityDescriptions/Cunning"); }
			}
			public static string CursedTusk {
				get { return ScriptLocalization.Get("AbilityDescriptions/CursedTusk"); }
			}
			public static string Darkness {
				get { return ScriptLocalization.Get("AbilityDescriptions/Darkness"); }
			}
			public static string DecayingDynamite {
				get { return ScriptLocalization.Get("AbilityDescriptions/DecayingDynamite"); }
			}
			public static string DefendMaster {
				get { return ScriptLocalization.Get("AbilityDescriptions/DefendMaster"); }
			}
			public static string Delegate {
				get { return ScriptLocalization.Get("AbilityDescriptions/Delegate"); }
			}
			public static string Demolitionist1 {
				get { return ScriptLocalization.Get("AbilityDescriptions/Demolitionist1"); }
			}
			public static string Demolitionist2 {
				get { return ScriptLocalization.Get("AbilityDescriptions/Demolitionist2"); }
			}
			public static string Demolitionist3 {
				get { return ScriptLocalization.Get("AbilityDescriptions/Demolitionist3"); }
			}
			public static string Demolitionist4 {
				get { return ScriptLocalization.Get("AbilityDescriptions/Demolitionist4"); }
			}
			public static string Desperation {
				get { return ScriptLocalization.Get("AbilityDescriptions/Desperation"); }
			}
			public static string DieHard {
				get { return ScriptLocalization.Get("AbilityDescriptions/DieHard"); }
			}
			public static string Dirt {
				get { return ScriptLocalization.Get("AbilityDescriptions/Dirt"); }
			}
			public static string Doom {
				get { return ScriptLocalization.Get("AbilityDescriptions/Doom"); }
			}
			public static string DynamiteA {
				get { return ScriptLocalization.Get("AbilityDescriptions/DynamiteA"); }
			}
			public static string DynamiteB {
				get { return ScriptLocalization.Get("AbilityDescriptions/DynamiteB"); }
			}
			public static string EagleTalon {
				get { return ScriptLocalization.Get("AbilityDescriptions/EagleTalon"); }
			}
			public static string Ectoplasm {
				get { return ScriptLocalization.Get("AbilityDescriptions/Ectoplasm"); }
			}
			public static string Enfeeble {
				get { return ScriptLocalization.Get("AbilityDescriptions/Enfeeble"); }
			}
			public static string Enforcement {
				get { return ScriptLocalization.Get("AbilityDescriptions/Enforcement"); }
			}
			public static string Engage {
				get { return ScriptLocalization.Get("AbilityDescriptions/Engage"); }
			}
			public static string Enlighten {
				get { return ScriptLocalization.Get("AbilityDescriptions/Enlighten"); }
			}
			public static string Eradicate {
				get { return ScriptLocalization.Get("AbilityDescriptions/Eradicate"); }
			}
			public static string ExcessiveStomping {
				get { return ScriptLocalization.Get("AbilityDescriptions/ExcessiveStomping"); }
			}
			public static string Execute {
				get { return ScriptLocalization.Get("AbilityDescriptions/Execute"); }
			}
			public static string ExplorerAmulet {
				get { return ScriptLocalization.Get("AbilityDescriptions/ExplorerAmulet"); }
			}
			public static string ExplorerBadge {
				get { return ScriptLocalization.Get("AbilityDescriptions/ExplorerBadge"); }
			}
			public static string ExplorerTalisman {
				get { return ScriptLocalization.Get("AbilityDescriptions/ExplorerTalisman"); }
			}
			public static string FadeOut {
				get { return ScriptLocalization.Get("AbilityDescriptions/FadeOut"); }
			}
			public static string Fear {
				get { return ScriptLocalization.Get("AbilityDescriptions/Fear"); }
			}
			public static string FireUpA {
				get { return ScriptLocalization.Get("AbilityDescriptions/FireUpA"); }
			}
			public static string FireUpB {
				get { return ScriptLocalization.Get("AbilityDescriptions/FireUpB"); }
			}
			public static string FirstBlood {
				get { return ScriptLocalization.Get("AbilityDescriptions/FirstBlood"); }
			}
			public static string FirstStrike {
				get { return ScriptLocalization.Get("AbilityDescriptions/FirstStrike"); }
			}
			public static string Flare {
				get { return ScriptLocalization.Get("AbilityDescriptions/Flare"); }
			}
			public static string Fleet {
				get { return ScriptLocalization.Get("AbilityDescriptions/Fleet"); }
			}
			public static string FootpadsGarb {
				get { return ScriptLocalization.Get("AbilityDescriptions/FootpadsGarb"); }
			}
			public static string FourLeafClover {
				get { return ScriptLocalization.Get("AbilityDescriptions/FourLeafClover"); }
			}
			public static string FromTheShadows {
				get { return ScriptLocalization.Get("AbilityDescriptions/FromTheShadows"); }
			}
			public static string Fudge {
				get { return ScriptLocalization.Get("AbilityDescriptions/Fudge"); }
			}
			public static string GamblersLuck {
				get { return ScriptLocalization.Get("AbilityDescriptions/GamblersLuck"); }
			}
			public static string GetBackHere {
				get { return ScriptLocalization.Get("AbilityDescriptions/GetBackHere"); }
			}
			public static string GetHim {
				get { return ScriptLocalization.Get("AbilityDescriptions/GetHim"); }
			}
			public static string GetHimM3 {
				get { return ScriptLocalization.Get("AbilityDescriptions/GetHimM3"); }
			}
			public static string GetUp {
				get { return ScriptLocalization.Get("AbilityDescriptions/GetUp"); }
			}
			public static string Ghost {
				get { return ScriptLocalization.Get("AbilityDescriptions/Ghost"); }
			}
			public static string GlassEye {
				get { return ScriptLocalization.Get("AbilityDescriptions/GlassEye"); }
			}
			public static string Gloom {
				get { return ScriptLocalization.Get("AbilityDescriptions/Gloom"); }
			}
			public static string GoldenHorseshoe {
				get { return ScriptLocalization.Get("AbilityDescriptions/GoldenHorseshoe"); }
			}
			public static string GroundingStone {
				get { return ScriptLocalization.Get("AbilityDescriptions/GroundingStone"); }
			}
			public static string Guardian {
				get { return ScriptLocalization.Get("AbilityDescriptions/Guardian"); }
			}
			public static string GutPunch {
				get { return ScriptLocalization.Get("AbilityDescriptions/GutPunch"); }
			}
			public static string Harmonica {
				get { return ScriptLocalization.Get("AbilityDescriptions/Harmonica"); }
			}
			public static string Haunt {
				get { return ScriptLocalization.Get("AbilityDescriptions/Haunt"); }
			}
			public static string Heal {
				get { return ScriptLocalization.Get("AbilityDescriptions/Heal"); }
			}
			public static string HealTrigger {
				get { return ScriptLocalization.Get("AbilityDescriptions/HealTrigger"); }
			}
			public static string HeavyBlow {
				get { return ScriptLocalization.Get("AbilityDescriptions/HeavyBlow"); }
			}
			public static string HeavyBlow2 {
				get { return ScriptLocalization.Get("AbilityDescriptions/HeavyBlow2"); }
			}
			public static string Heist {
				get { return ScriptLocalization.Get("AbilityDescriptions/Heist"); }
			}
			public static string Hide {
				get { return ScriptLocalization.Get("AbilityDescriptions/Hide"); }
			}
			public static string Hone {
				get { return ScriptLocalization.Get("AbilityDescriptions/Hone"); }
			}
			public static string Hoodwink {
				get { return ScriptLocalization.Get("AbilityDescriptions/Hoodwink"); }
			}
			public static string HuntersMark {
				get { return ScriptLocalization.Get("AbilityDescriptions/HuntersMark"); }
			}
			public static string Hyped {
				get { return ScriptLocalization.Get("AbilityDescriptions/Hyped"); }
			}
			public static string ImmuneMelee {
				get { return ScriptLocalization.Get("AbilityDescriptions/ImmuneMelee"); }
			}
			public static string ImmuneRange {
				get { return ScriptLocalization.Get("AbilityDescriptions/ImmuneRange"); }
			}
			public static string Incapacitate {
				get { return ScriptLocalization.Get("AbilityDescriptions/Incapacitate"); }
			}
			public static string InsigniaLeechA {
				get { return ScriptLocalization.Get("AbilityDescriptions/InsigniaLeechA"); }
			}
			public static string InsigniaLeechB {
				get { return ScriptLocalization.Get("AbilityDescriptions/InsigniaLeechB"); }
			}
			public static string Inspired {
				get { return ScriptLocalization.Get("AbilityDescriptions/Inspired"); }
			}
			public static string InvisibilityPotionA {
				get { return ScriptLocalization.Get("AbilityDescriptions/InvisibilityPotionA"); }
			}
			public static string InvisibilityPotionB {
				get { return ScriptLocalization.Get("AbilityDescriptions/InvisibilityPotionB"); }
			}
			public static string Iodine {
				get { return ScriptLocalization.Get("AbilityDescriptions/Iodine"); }
			}
			public static string IronFist {
				get { return ScriptLocalization.Get("AbilityDescriptions/IronFist"); }
			}
			public static string JackalopesFoot {
				get { return ScriptLocalization.Get("AbilityDescriptions/JackalopesFoot"); }
			}
			public static string KeepQuiet {
				get { return ScriptLocalization.Get("AbilityDescriptions/KeepQuiet"); }
			}
			public static string Lasso {
				get { return ScriptLocalization.Get("AbilityDescriptions/Lasso"); }
			}
			public static string LastChance {
				get { return ScriptLocalization.Get("AbilityDescriptions/LastChance"); }
			}
			public static string LastStand {
				get { return ScriptLocalization.Get("AbilityDescriptions/LastStand"); }
			}
			public static string Lecture {
				get { return ScriptLocalization.Get("AbilityDescriptions/Lecture"); }
			}
			public static string Leech {
				get { return ScriptLocalization.Get("AbilityDescriptions/Leech"); }
			}
			public static string LightSeal {
				get { return ScriptLocalization.Get("AbilityDescriptions/LightSeal"); }
			}
			public static string LoadedDice {
				get { return ScriptLocalization.Get("AbilityDescriptions/LoadedDice"); }
			}
			public static string LocketOfFortune {
				get { return ScriptLocalization.Get("AbilityDescriptions/LocketOfFortune"); }
			}
			public static string LockOn {
				get { return ScriptLocalization.Get("AbilityDescriptions/LockOn"); }
			}
			public static string LongShot {
				get { return ScriptLocalization.Get("AbilityDescriptions/LongShot"); }
			}
			public static string LookOut {
				get { return ScriptLocalization.Get("AbilityDescriptions/LookOut"); }
			}
			public static string LuckySocks {
				get { return ScriptLocalization.Get("AbilityDescriptions/LuckySocks"); }
			}
			public static string LullabyA {
				get { return ScriptLocalization.Get("AbilityDescriptions/LullabyA"); }
			}
			public static string LullabyB {
				get { return ScriptLocalization.Get("AbilityDescriptions/LullabyB"); }
			}
			public static string Lurk {
				get { return ScriptLocalization.Get("AbilityDescriptions/Lurk"); }
			}
			public static string Melrose {
				get { return ScriptLocalization.Get("AbilityDescriptions/Melrose"); }
			}
			public static string Mend {
				get { return ScriptLocalization.Get("AbilityDescriptions/Mend"); }
			}
			public static string MirroredLocket {
				get { return ScriptLocalization.Get("AbilityDescriptions/MirroredLocket"); }
			}
			public static string MoleKingAttack {
				get { return ScriptLocalization.Get("AbilityDescriptions/MoleKingAttack"); }
			}
			public static string MoleRage {
				get { return ScriptLocalization.Get("AbilityDescriptions/MoleRage"); }
			}
			public static string MoleReadyUp {
				get { return ScriptLocalization.Get("AbilityDescriptions/MoleReadyUp"); }
			}
			public static string MufflingSocks {
				get { return ScriptLocalization.Get("AbilityDescriptions/MufflingSocks"); }
			}
			public static string Mug {
				get { return ScriptLocalization.Get("AbilityDescriptions/Mug"); }
			}
			public static string Multishot {
				get { return ScriptLocalization.Get("AbilityDescriptions/Multishot"); }
			}
			public static string Muster {
				get { return ScriptLocalization.Get("AbilityDescriptions/Muster"); }
			}
			public static string NA {
				get { return ScriptLocalization.Get("AbilityDescriptions/NA"); }
			}
			public static string Neeeeigh {
				get { return ScriptLocalization.Get("AbilityDescriptions/Neeeeigh"); }
			}
			public static string NoticeMe {
				get { return ScriptLocalization.Get("AbilityDescriptions/NoticeMe"); }
			}
			public static string OhNo {
				get { return ScriptLocalization.Get("AbilityDescriptions/OhNo"); }
			}
			public static string Oliver {
				get { return ScriptLocalization.Get("AbilityDescriptions/Oliver"); }
			}
			public static string OnyxShell {
				get { return ScriptLocalization.Get("AbilityDescriptions/OnyxShell"); }
			}
			public static string Operate {
				get { return ScriptLocalization.Get("AbilityDescriptions/Operate"); }
			}
			public static string Opportunist {
				get { return ScriptLocalization.Get("AbilityDescriptions/Opportunist"); }
			}
			public static string OrnateShell {
				get { return ScriptLocalization.Get("AbilityDescriptions/OrnateShell"); }
			}
			public static string Overload {
				get { return ScriptLocalization.Get("AbilityDescriptions/Overload"); }
			}
			public static string PearlShell {
				get { return ScriptLocalization.Get("AbilityDescriptions/PearlShell"); }
			}
			public static string PerfectShot {
				get { return ScriptLocalization.Get("AbilityDescriptions/PerfectShot"); }
			}
			public static string Petrafied {
				get { return ScriptLocalization.Get("AbilityDescriptions/Petrafied"); }
			}
			public static string Phase {
				get { return ScriptLocalization.Get("AbilityDescriptions/Phase"); }
			}
			public static string PickAttack {
				get { return ScriptLocalization.Get("AbilityDescriptions/PickAttack"); }
			}
			public static string Pilfer {
				get { return ScriptLocalization.Get("AbilityDescriptions/Pilfer"); }
			}
			public static string PowerUp {
				get { return ScriptLocalization.Get("AbilityDescriptions/PowerUp"); }
			}
			public static string Prioritization {
				get { return ScriptLocalization.Get("AbilityDescriptions/Prioritization"); }
			}
			public static string Protection {
				get { return ScriptLocalization.Get("AbilityDescriptions/Protection"); }
			}
			public static string Provoke {
				get { return ScriptLocalization.Get("AbilityDescriptions/Provoke"); }
			}
			public static string Pummel {
				get { return ScriptLocalization.Get("AbilityDescriptions/Pummel"); }
			}
			public static string PummelBelle {
				get { return ScriptLocalization.Get("AbilityDescriptions/PummelBelle"); }
			}
			public static string Punch {
				get { return ScriptLocalization.Get("AbilityDescriptions/Punch"); }
			}
			public static string PunishingBlast {
				get { return ScriptLocalization.Get("AbilityDescriptions/PunishingBlast"); }
			}
			public static string Purge {
				get { return ScriptLocalization.Get("AbilityDescriptions/Purge"); }
			}
			public static string PurityLocket {
				get { return ScriptLocalization.Get("AbilityDescriptions/PurityLocket"); }
			}
			public static string QuickNap {
				get { return ScriptLocalization.Get("AbilityDescriptions/QuickNap"); }
			}
			public static string RabbitsFoot {
				get { return ScriptLocalization.Get("AbilityDescriptions/RabbitsFoot"); }
			}
			public static string Rage {
				get { return ScriptLocalization.Get("AbilityDescriptions/Rage"); }
			}
			public static string RapidShot {
				get { return ScriptLocalization.Get("AbilityDescriptions/RapidShot"); }
			}
			public static string Reflect {
				get { return ScriptLocalization.Get("AbilityDescriptions/Reflect"); }
			}
			public static string ReflectAttack {
				get { return ScriptLocalization.Get("AbilityDescriptions/ReflectAttack"); }
			}
			public static string Rend {
				get { return ScriptLocalization.Get("AbilityDescriptions/Rend"); }
			}
			public static string Repent {
				get { return ScriptLocalization.Get("AbilityDescriptions/Repent"); }
			}
			public static string Restoration {
				get { return ScriptLocalization.Get("AbilityDescriptions/Restoration"); }
			}
			public static string Retaliation {
				get { return ScriptLocalization.Get("AbilityDescriptions/Retaliation"); }
			}
			public static string RobA {
				get { return ScriptLocalization.Get("AbilityDescriptions/RobA"); }
			}
			public static string RobB {
				get { return ScriptLocalization.Get("AbilityDescriptions/RobB"); }
			}
			public static string RopeBurn {
				get { return ScriptLocalization.Get("AbilityDescriptions/RopeBurn"); }
			}
			public static string Roulette {
				get { return ScriptLocalization.Get("AbilityDescriptions/Roulette"); }
			}
			public static string RustyKnife {
				get { return ScriptLocalization.Get("AbilityDescriptions/RustyKnife"); }
			}
			public static string Sabotage {
				get { return ScriptLocalization.Get("AbilityDescriptions/Sabotage"); }
			}
			public static string Saline {
				get { return ScriptLocalization.Get("AbilityDescriptions/Saline"); }
			}
			public static string Scavenge {
				get { return ScriptLocalization.Get("AbilityDescriptions/Scavenge"); }
			}
			public static string SecondWind {
				get { return ScriptLocalization.Get("AbilityDescriptions/SecondWind"); }
			}
			public static string Sever {
				get { return ScriptLocalization.Get("AbilityDescriptions/Sever"); }
			}
			public static string Shadow {
				get { return ScriptLocalization.Get("AbilityDescriptions/Shadow"); }
			}
			public static string ShadowDance {
				get { return ScriptLocalization.Get("AbilityDescriptions/ShadowDance"); }
			}
			public static string Shakedown {
				get { return ScriptLocalization.Get("AbilityDescriptions/Shakedown"); }
			}
			public static string Sharpness {
				get { return ScriptLocalization.Get("AbilityDescriptions/Sharpness"); }
			}
			public static string ShieldBash {
				get { return ScriptLocalization.Get("AbilityDescriptions/ShieldBash"); }
			}
			public static string ShiftMelee {
				get { return ScriptLocalization.Get("AbilityDescriptions/ShiftMelee"); }
			}
			public static string ShiftRange {
				get { return ScriptLocalization.Get("AbilityDescriptions/ShiftRange"); }
			}
			public static string ShotInTheDark {
				get { return ScriptLocalization.Get("AbilityDescriptions/ShotInTheDark"); }
			}
			public static string Shriek {
				get { return ScriptLocalization.Get("AbilityDescriptions/Shriek"); }
			}
			public static string SicEm {
				get { return ScriptLocalization.Get("AbilityDescriptions/SicEm"); }
			}
			public static string Siphon {
				get { return ScriptLocalization.Get("AbilityDescriptions/Siphon"); }
			}
			public static string SleepDartA {
				get { return ScriptLocalization.Get("AbilityDescriptions/SleepDartA"); }
			}
			public static string SleepDartB {
				get { return ScriptLocalization.Get("AbilityDescriptions/SleepDartB"); }
			}
			public static string SmokeBomb {
				get { return ScriptLocalization.Get("AbilityDescriptions/SmokeBomb"); }
			}
			public static string SnipeA {
				get { return ScriptLocalization.Get("AbilityDescriptions/SnipeA"); }
			}
			public static string SnipeB {
				get { return ScriptLocalization.Get("AbilityDescriptions/SnipeB"); }
			}
			public static string Snort {
				get { return ScriptLocalization.Get("AbilityDescriptions/Snort"); }
			}
			public static string Soften {
				get { return ScriptLocalization.Get("AbilityDescriptions/Soften"); }
			}
			public static string SoothingStone {
				get { return ScriptLocalization.Get("AbilityDescriptions/SoothingStone"); }
			}
			public static string Spelunker1 {
				get { return ScriptLocalization.Get("AbilityDescriptions/Spelunker1"); }
			}
			public static string Spelunker2 {
				get { return ScriptLocalization.Get("AbilityDescriptions/Spelunker2"); }
			}
			public static string Spelunker3 {
				get { return ScriptLocalization.Get("AbilityDescriptions/Spelunker3"); }
			}
			public static string SpiritBond {
				get { return ScriptLocalization.Get("AbilityDescriptions/SpiritBond"); }
			}
			public static string Stampede {
				get { return ScriptLocalization.Get("AbilityDescriptions/Stampede"); }
			}
			public static string Starbuck {
				get { return ScriptLocalization.Get("AbilityDescriptions/Starbuck"); }
			}
			public static string SteadyShovel {
				get { return ScriptLocalization.Get("AbilityDescriptions/SteadyShovel"); }
			}
			public static string Stifle {
				get { return ScriptLocalization.Get("AbilityDescriptions/Stifle"); }
			}
			public static string Stoneheart {
				get { return ScriptLocalization.Get("AbilityDescriptions/Stoneheart"); }
			}
			public static string StrongBones {
				get { return ScriptLocalization.Get("AbilityDescriptions/StrongBones"); }
			}
			public static string Subvert {
				get { return ScriptLocalization.Get("AbilityDescriptions/Subvert"); }
			}
			public static string SuckerPunch {
				get { return ScriptLocalization.Get("AbilityDescriptions/SuckerPunch"); }
			}
			public static string SummonBot {
				get { return ScriptLocalization.Get("AbilityDescriptions/SummonBot"); }
			}
			public static string SummonElectro {
				get { return ScriptLocalization.Get("AbilityDescriptions/SummonElectro"); }
			}
			public static string SunSocks {
				get { return ScriptLocalization.Get("AbilityDescriptions/SunSocks"); }
			}
			public static string Supress {
				get { return ScriptLocalization.Get("AbilityDescriptions/Supress"); }
			}
			public static string SureShotA {
				get { return ScriptLocalization.Get("AbilityDescriptions/SureShotA"); }
			}
			public static string SureShotB {
				get { return ScriptLocalization.Get("AbilityDescriptions/SureShotB"); }
			}
			public static string Tabasco {
				get { return ScriptLocalization.Get("AbilityDescriptions/Tabasco"); }
			}
			public static string Teamwork {
				get { return ScriptLocalization.Get("AbilityDescriptions/Teamwork"); }
			}
			public static string TearGas {
				get { return ScriptLocalization.Get("AbilityDescriptions/TearGas"); }
			}
		}
	}
}
