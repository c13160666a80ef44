// The culvert end-structure and culvert-type values are declared once, in the driveway object model, on the
// same zlkCULV_ tables the culvert lookups read.
global using CulvertTypeLookupValue = VELVATEC.Roadsoft.Driveway.OM.CulvertTypeLookupValue;
global using EndStructureLookupValue = VELVATEC.Roadsoft.Driveway.OM.EndStructureLookupValue;
