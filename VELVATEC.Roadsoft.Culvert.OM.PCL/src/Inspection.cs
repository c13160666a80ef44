using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// An element-by-element inspection of a culvert (CULV_Inspection, keyed by ID and CulvertID): the vicinity
    /// and appurtenant structures (vas...) and the culvert barrel (cb...), whose elements depend on the barrel
    /// material. Each element holds an InspectionRating; NotRated elements were not inspected.
    /// </summary>
    public class Inspection : CulvertModelBase
    {
        /// <summary>
        /// Every rating parameter has the same type, so swapping two arguments still compiles and
        /// files a rating under the wrong element. Callers must keep this exact order.
        /// </summary>
        public Inspection(int id, int culvertID, DateTime inspectionDate, string inspector, string memo,
            InspectionRating vicinityAndAppurtenantStructures, InspectionRating vasRoadway, InspectionRating vasRoadwayPavement,
            InspectionRating vasRoadwayShoulders, InspectionRating vasRoadwayGuardrail,
            InspectionRating vasRoadwaySlopeStability, InspectionRating vasRoadwayEmbankmentErosion,
            InspectionRating vasChannelScour, InspectionRating vasChannelScourChannelAlignment,
            InspectionRating vasChannelScourBankErosion, InspectionRating vasChannelScourExistingProtection,
            InspectionRating vasChannelScourBlockage, InspectionRating vasEndTreatments,
            InspectionRating vasEndTreatmentsConcreteDamage, InspectionRating vasEndTreatmentsConcreteCracking,
            InspectionRating vasEndTreatmentsMetalCorrosion, InspectionRating vasEndTreatmentsMetalDeformation,
            InspectionRating vasEndTreatmentsScour, InspectionRating vasEndTreatmentsSettlement, InspectionRating culvertBarrel,
            InspectionRating cbConcreteSlabbing, InspectionRating cbConcreteCracking, InspectionRating cbConcreteDeterioration,
            InspectionRating cbConcreteJointSeparation, InspectionRating cbConcreteJointCracking,
            InspectionRating cbConcreteBarrelAlignment, InspectionRating cbConcreteInfiltrationExfiltration,
            InspectionRating cbMetalShape, InspectionRating cbMetalSurfaceDamage, InspectionRating cbMetalAbrasion,
            InspectionRating cbMetalCorrosion, InspectionRating cbMetalJointSeparation, InspectionRating cbMetalSeamAlignment,
            InspectionRating cbMetalSeamBoltsFasteners, InspectionRating cbMetalSeamBoltHoles,
            InspectionRating cbMetalBarrelAlignment, InspectionRating cbMetalInfiltrationExfiltration,
            InspectionRating cbPlasticShape, InspectionRating cbPlasticSurfaceDamage,
            InspectionRating cbPlasticBucklingSplitsCracking, InspectionRating cbPlasticJointSeparation,
            InspectionRating cbPlasticBarrelAlignment, InspectionRating cbPlasticInfiltrationExfiltration,
            InspectionRating cbMasonryUnitsMovement, InspectionRating cbMasonryMortar, InspectionRating cbMasonryEfflorescence,
            InspectionRating cbTimberDistortion, InspectionRating cbTimberAbrasionImpactDamage,
            InspectionRating cbTimberStructuralCracks, InspectionRating cbTimberChecksShakes,
            InspectionRating cbTimberDelamination, InspectionRating cbTimberDecay,
            InspectionRating cbTimberConnectionsMissingMembers, bool isNew)
        {
            // The fields are assigned directly, bypassing SetValue, so building an instance raises
            // no change notifications.
            ID = id;
            // ID, CulvertID and IsNew have no setters. An inspection cannot be moved to another
            // culvert or renumbered after it is built.
            CulvertID = culvertID;
            _InspectionDate = inspectionDate;
            _Inspector = inspector;
            _Memo = memo;
            // IsNew is taken as given, not derived from ID.
            IsNew = isNew;
            // VicinityAndAppurtenantStructures and CulvertBarrel hold their own ratings; nothing
            // here derives them from the element ratings.
            _vicinityAndAppurtenantStructures = vicinityAndAppurtenantStructures;
            _vasRoadway = vasRoadway;
            _vasRoadwayPavement = vasRoadwayPavement;
            _vasRoadwayShoulders = vasRoadwayShoulders;
            _vasRoadwayGuardrail = vasRoadwayGuardrail;
            _vasRoadwaySlopeStability = vasRoadwaySlopeStability;
            _vasRoadwayEmbankmentErosion = vasRoadwayEmbankmentErosion;
            _vasChannelScour = vasChannelScour;
            _vasChannelScourChannelAlignment = vasChannelScourChannelAlignment;
            _vasChannelScourBankErosion = vasChannelScourBankErosion;
            _vasChannelScourExistingProtection = vasChannelScourExistingProtection;
            _vasChannelScourBlockage = vasChannelScourBlockage;
            _vasEndTreatments = vasEndTreatments;
            _vasEndTreatmentsConcreteDamage = vasEndTreatmentsConcreteDamage;
            _vasEndTreatmentsConcreteCracking = vasEndTreatmentsConcreteCracking;
            _vasEndTreatmentsMetalCorrosion = vasEndTreatmentsMetalCorrosion;
            _vasEndTreatmentsMetalDeformation = vasEndTreatmentsMetalDeformation;
            _vasEndTreatmentsScour = vasEndTreatmentsScour;
            _vasEndTreatmentsSettlement = vasEndTreatmentsSettlement;
            _culvertBarrel = culvertBarrel;
            // Barrel elements exist for concrete, metal, plastic, masonry and timber. All are kept
            // whatever the barrel material, and nothing here clears the ratings of other
            // materials.
            _cbConcreteSlabbing = cbConcreteSlabbing;
            _cbConcreteCracking = cbConcreteCracking;
            _cbConcreteDeterioration = cbConcreteDeterioration;
            _cbConcreteJointSeparation = cbConcreteJointSeparation;
            _cbConcreteJointCracking = cbConcreteJointCracking;
            _cbConcreteBarrelAlignment = cbConcreteBarrelAlignment;
            _cbConcreteInfiltrationExfiltration = cbConcreteInfiltrationExfiltration;
            _cbMetalShape = cbMetalShape;
            _cbMetalSurfaceDamage = cbMetalSurfaceDamage;
            _cbMetalAbrasion = cbMetalAbrasion;
            _cbMetalCorrosion = cbMetalCorrosion;
            _cbMetalJointSeparation = cbMetalJointSeparation;
            _cbMetalSeamAlignment = cbMetalSeamAlignment;
            _cbMetalSeamBoltsFasteners = cbMetalSeamBoltsFasteners;
            _cbMetalSeamBoltHoles = cbMetalSeamBoltHoles;
            _cbMetalBarrelAlignment = cbMetalBarrelAlignment;
            _cbMetalInfiltrationExfiltration = cbMetalInfiltrationExfiltration;
            _cbPlasticShape = cbPlasticShape;
            _cbPlasticSurfaceDamage = cbPlasticSurfaceDamage;
            _cbPlasticBucklingSplitsCracking = cbPlasticBucklingSplitsCracking;
            _cbPlasticJointSeparation = cbPlasticJointSeparation;
            _cbPlasticBarrelAlignment = cbPlasticBarrelAlignment;
            _cbPlasticInfiltrationExfiltration = cbPlasticInfiltrationExfiltration;
            _cbMasonryUnitsMovement = cbMasonryUnitsMovement;
            _cbMasonryMortar = cbMasonryMortar;
            _cbMasonryEfflorescence = cbMasonryEfflorescence;
            _cbTimberDistortion = cbTimberDistortion;
            _cbTimberAbrasionImpactDamage = cbTimberAbrasionImpactDamage;
            _cbTimberStructuralCracks = cbTimberStructuralCracks;
            _cbTimberChecksShakes = cbTimberChecksShakes;
            _cbTimberDelamination = cbTimberDelamination;
            _cbTimberDecay = cbTimberDecay;
            _cbTimberConnectionsMissingMembers = cbTimberConnectionsMissingMembers;
        }

        /// <summary>
        /// The fields follow the constructor's parameter order; keep them in step when adding an
        /// element.
        /// </summary>
        private DateTime _InspectionDate;
        private string _Inspector;
        private string _Memo;
        private InspectionRating _vicinityAndAppurtenantStructures;
        private InspectionRating _vasRoadway;
        private InspectionRating _vasRoadwayPavement;
        private InspectionRating _vasRoadwayShoulders;
        private InspectionRating _vasRoadwayGuardrail;
        private InspectionRating _vasRoadwaySlopeStability;
        private InspectionRating _vasRoadwayEmbankmentErosion;
        private InspectionRating _vasChannelScour;
        private InspectionRating _vasChannelScourChannelAlignment;
        private InspectionRating _vasChannelScourBankErosion;
        private InspectionRating _vasChannelScourExistingProtection;
        private InspectionRating _vasChannelScourBlockage;
        private InspectionRating _vasEndTreatments;
        private InspectionRating _vasEndTreatmentsConcreteDamage;
        private InspectionRating _vasEndTreatmentsConcreteCracking;
        private InspectionRating _vasEndTreatmentsMetalCorrosion;
        private InspectionRating _vasEndTreatmentsMetalDeformation;
        private InspectionRating _vasEndTreatmentsScour;
        private InspectionRating _vasEndTreatmentsSettlement;
        private InspectionRating _culvertBarrel;
        private InspectionRating _cbConcreteSlabbing;
        private InspectionRating _cbConcreteCracking;
        private InspectionRating _cbConcreteDeterioration;
        private InspectionRating _cbConcreteJointSeparation;
        private InspectionRating _cbConcreteJointCracking;
        private InspectionRating _cbConcreteBarrelAlignment;
        private InspectionRating _cbConcreteInfiltrationExfiltration;
        private InspectionRating _cbMetalShape;
        private InspectionRating _cbMetalSurfaceDamage;
        private InspectionRating _cbMetalAbrasion;
        private InspectionRating _cbMetalCorrosion;
        private InspectionRating _cbMetalJointSeparation;
        private InspectionRating _cbMetalSeamAlignment;
        private InspectionRating _cbMetalSeamBoltsFasteners;
        private InspectionRating _cbMetalSeamBoltHoles;
        private InspectionRating _cbMetalBarrelAlignment;
        private InspectionRating _cbMetalInfiltrationExfiltration;
        private InspectionRating _cbPlasticShape;
        private InspectionRating _cbPlasticSurfaceDamage;
        private InspectionRating _cbPlasticBucklingSplitsCracking;
        private InspectionRating _cbPlasticJointSeparation;
        private InspectionRating _cbPlasticBarrelAlignment;
        private InspectionRating _cbPlasticInfiltrationExfiltration;
        private InspectionRating _cbMasonryUnitsMovement;
        private InspectionRating _cbMasonryMortar;
        private InspectionRating _cbMasonryEfflorescence;
        private InspectionRating _cbTimberDistortion;
        private InspectionRating _cbTimberAbrasionImpactDamage;
        private InspectionRating _cbTimberStructuralCracks;
        private InspectionRating _cbTimberChecksShakes;
        private InspectionRating _cbTimberDelamination;
        private InspectionRating _cbTimberDecay;
        private InspectionRating _cbTimberConnectionsMissingMembers;

        /// <summary>
        /// Numbered per culvert; 0 for an inspection not yet saved.
        /// </summary>
        [Browsable(false)]
        public int ID { get; }

        /// <summary>
        /// Together with ID, this identifies the stored row.
        /// </summary>
        [Browsable(false)]
        public int CulvertID { get; }

        /// <summary>
        /// Fixed at construction; Save does not change it.
        /// </summary>
        [Browsable(false)]
        public bool IsNew { get; }

        [DisplayName("Inspection Date")]
        public DateTime InspectionDate { get => _InspectionDate; set => SetValue(ref _InspectionDate, value); }
        public string Inspector { get => _Inspector; set => SetValue(ref _Inspector, value); }
        public string Memo { get => _Memo; set => SetValue(ref _Memo, value); }
        /// <summary>
        /// Most rating properties have no DisplayName, so the property name itself is the caption
        /// shown; renaming one changes what the screen displays.
        /// </summary>
        public InspectionRating VicinityAndAppurtenantStructures { get => _vicinityAndAppurtenantStructures; set => SetValue(ref _vicinityAndAppurtenantStructures, value); }
        /// <summary>
        /// Roadway group: vasRoadway and the five vasRoadway elements after it.
        /// </summary>
        public InspectionRating vasRoadway { get => _vasRoadway; set => SetValue(ref _vasRoadway, value); }
        public InspectionRating vasRoadwayPavement { get => _vasRoadwayPavement; set => SetValue(ref _vasRoadwayPavement, value); }
        public InspectionRating vasRoadwayShoulders { get => _vasRoadwayShoulders; set => SetValue(ref _vasRoadwayShoulders, value); }
        public InspectionRating vasRoadwayGuardrail { get => _vasRoadwayGuardrail; set => SetValue(ref _vasRoadwayGuardrail, value); }
        public InspectionRating vasRoadwaySlopeStability { get => _vasRoadwaySlopeStability; set => SetValue(ref _vasRoadwaySlopeStability, value); }
        public InspectionRating vasRoadwayEmbankmentErosion { get => _vasRoadwayEmbankmentErosion; set => SetValue(ref _vasRoadwayEmbankmentErosion, value); }
        /// <summary>
        /// Channel scour group: vasChannelScour and its four elements.
        /// </summary>
        public InspectionRating vasChannelScour { get => _vasChannelScour; set => SetValue(ref _vasChannelScour, value); }
        public InspectionRating vasChannelScourChannelAlignment { get => _vasChannelScourChannelAlignment; set => SetValue(ref _vasChannelScourChannelAlignment, value); }
        public InspectionRating vasChannelScourBankErosion { get => _vasChannelScourBankErosion; set => SetValue(ref _vasChannelScourBankErosion, value); }
        public InspectionRating vasChannelScourExistingProtection { get => _vasChannelScourExistingProtection; set => SetValue(ref _vasChannelScourExistingProtection, value); }
        public InspectionRating vasChannelScourBlockage { get => _vasChannelScourBlockage; set => SetValue(ref _vasChannelScourBlockage, value); }
        /// <summary>
        /// End treatment group: vasEndTreatments and its six elements, split between concrete and
        /// metal checks plus scour and settlement.
        /// </summary>
        public InspectionRating vasEndTreatments { get => _vasEndTreatments; set => SetValue(ref _vasEndTreatments, value); }
        public InspectionRating vasEndTreatmentsConcreteDamage { get => _vasEndTreatmentsConcreteDamage; set => SetValue(ref _vasEndTreatmentsConcreteDamage, value); }
        public InspectionRating vasEndTreatmentsConcreteCracking { get => _vasEndTreatmentsConcreteCracking; set => SetValue(ref _vasEndTreatmentsConcreteCracking, value); }
        public InspectionRating vasEndTreatmentsMetalCorrosion { get => _vasEndTreatmentsMetalCorrosion; set => SetValue(ref _vasEndTreatmentsMetalCorrosion, value); }
        public InspectionRating vasEndTreatmentsMetalDeformation { get => _vasEndTreatmentsMetalDeformation; set => SetValue(ref _vasEndTreatmentsMetalDeformation, value); }
        public InspectionRating vasEndTreatmentsScour { get => _vasEndTreatmentsScour; set => SetValue(ref _vasEndTreatmentsScour, value); }
        public InspectionRating vasEndTreatmentsSettlement { get => _vasEndTreatmentsSettlement; set => SetValue(ref _vasEndTreatmentsSettlement, value); }
        /// <summary>
        /// Barrel section rating. The cb elements below are grouped by material.
        /// </summary>
        public InspectionRating CulvertBarrel { get => _culvertBarrel; set => SetValue(ref _culvertBarrel, value); }
        /// <summary>
        /// Concrete barrel elements.
        /// </summary>
        public InspectionRating cbConcreteSlabbing { get => _cbConcreteSlabbing; set => SetValue(ref _cbConcreteSlabbing, value); }
        public InspectionRating cbConcreteCracking { get => _cbConcreteCracking; set => SetValue(ref _cbConcreteCracking, value); }
        public InspectionRating cbConcreteDeterioration { get => _cbConcreteDeterioration; set => SetValue(ref _cbConcreteDeterioration, value); }
        public InspectionRating cbConcreteJointSeparation { get => _cbConcreteJointSeparation; set => SetValue(ref _cbConcreteJointSeparation, value); }
        public InspectionRating cbConcreteJointCracking { get => _cbConcreteJointCracking; set => SetValue(ref _cbConcreteJointCracking, value); }
        public InspectionRating cbConcreteBarrelAlignment { get => _cbConcreteBarrelAlignment; set => SetValue(ref _cbConcreteBarrelAlignment, value); }
        public InspectionRating cbConcreteInfiltrationExfiltration { get => _cbConcreteInfiltrationExfiltration; set => SetValue(ref _cbConcreteInfiltrationExfiltration, value); }
        /// <summary>
        /// Metal barrel elements.
        /// </summary>
        public InspectionRating cbMetalShape { get => _cbMetalShape; set => SetValue(ref _cbMetalShape, value); }
        public InspectionRating cbMetalSurfaceDamage { get => _cbMetalSurfaceDamage; set => SetValue(ref _cbMetalSurfaceDamage, value); }
        public InspectionRating cbMetalAbrasion { get => _cbMetalAbrasion; set => SetValue(ref _cbMetalAbrasion, value); }
        public InspectionRating cbMetalCorrosion { get => _cbMetalCorrosion; set => SetValue(ref _cbMetalCorrosion, value); }
        public InspectionRating cbMetalJointSeparation { get => _cbMetalJointSeparation; set => SetValue(ref _cbMetalJointSeparation, value); }
        public InspectionRating cbMetalSeamAlignment { get => _cbMetalSeamAlignment; set => SetValue(ref _cbMetalSeamAlignment, value); }
        public InspectionRating cbMetalSeamBoltsFasteners { get => _cbMetalSeamBoltsFasteners; set => SetValue(ref _cbMetalSeamBoltsFasteners, value); }
        public InspectionRating cbMetalSeamBoltHoles { get => _cbMetalSeamBoltHoles; set => SetValue(ref _cbMetalSeamBoltHoles, value); }
        public InspectionRating cbMetalBarrelAlignment { get => _cbMetalBarrelAlignment; set => SetValue(ref _cbMetalBarrelAlignment, value); }
        public InspectionRating cbMetalInfiltrationExfiltration { get => _cbMetalInfiltrationExfiltration; set => SetValue(ref _cbMetalInfiltrationExfiltration, value); }
        /// <summary>
        /// Plastic barrel elements.
        /// </summary>
        public InspectionRating cbPlasticShape { get => _cbPlasticShape; set => SetValue(ref _cbPlasticShape, value); }
        public InspectionRating cbPlasticSurfaceDamage { get => _cbPlasticSurfaceDamage; set => SetValue(ref _cbPlasticSurfaceDamage, value); }
        public InspectionRating cbPlasticBucklingSplitsCracking { get => _cbPlasticBucklingSplitsCracking; set => SetValue(ref _cbPlasticBucklingSplitsCracking, value); }
        public InspectionRating cbPlasticJointSeparation { get => _cbPlasticJointSeparation; set => SetValue(ref _cbPlasticJointSeparation, value); }
        public InspectionRating cbPlasticBarrelAlignment { get => _cbPlasticBarrelAlignment; set => SetValue(ref _cbPlasticBarrelAlignment, value); }
        public InspectionRating cbPlasticInfiltrationExfiltration { get => _cbPlasticInfiltrationExfiltration; set => SetValue(ref _cbPlasticInfiltrationExfiltration, value); }
        /// <summary>
        /// Masonry barrel elements.
        /// </summary>
        public InspectionRating cbMasonryUnitsMovement { get => _cbMasonryUnitsMovement; set => SetValue(ref _cbMasonryUnitsMovement, value); }
        public InspectionRating cbMasonryMortar { get => _cbMasonryMortar; set => SetValue(ref _cbMasonryMortar, value); }
        public InspectionRating cbMasonryEfflorescence { get => _cbMasonryEfflorescence; set => SetValue(ref _cbMasonryEfflorescence, value); }
        /// <summary>
        /// Timber barrel elements.
        /// </summary>
        public InspectionRating cbTimberDistortion { get => _cbTimberDistortion; set => SetValue(ref _cbTimberDistortion, value); }
        public InspectionRating cbTimberAbrasionImpactDamage { get => _cbTimberAbrasionImpactDamage; set => SetValue(ref _cbTimberAbrasionImpactDamage, value); }
        public InspectionRating cbTimberStructuralCracks { get => _cbTimberStructuralCracks; set => SetValue(ref _cbTimberStructuralCracks, value); }
        public InspectionRating cbTimberChecksShakes { get => _cbTimberChecksShakes; set => SetValue(ref _cbTimberChecksShakes, value); }
        public InspectionRating cbTimberDelamination { get => _cbTimberDelamination; set => SetValue(ref _cbTimberDelamination, value); }
        public InspectionRating cbTimberDecay { get => _cbTimberDecay; set => SetValue(ref _cbTimberDecay, value); }
        public InspectionRating cbTimberConnectionsMissingMembers { get => _cbTimberConnectionsMissingMembers; set => SetValue(ref _cbTimberConnectionsMissingMembers, value); }

        /// <summary>
        /// Every inspection of the given culvert, loaded through LoadActivities.
        /// </summary>
        public static ObservableCollection<Inspection> GetInspections(int culvertID)
        {
            return DAL.OMDAL.Inspection.LoadActivities(culvertID);
        }

        /// <summary>
        /// Stores the inspection; a new one (ID 0) is given the next ID of its culvert.
        /// </summary>
        public void Save()
        {
            DAL.OMDAL.Inspection.Save(this);
            // Runs only if the save returns. ID and IsNew cannot change, so this instance keeps
            // the values it was built with even after a first save.
            DataChanged = false;
        }

        /// <summary>
        /// Removes the stored inspection. DataChanged and the in-memory values are left as they
        /// were.
        /// </summary>
        public void Delete()
        {
            DAL.OMDAL.Inspection.Delete(this);
        }
    }
}
