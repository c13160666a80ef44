using System;
using System.Collections.Generic;
using DALRINOR.Common.Extensions.PCL;

namespace DALRINOR.Common.DB.PCL.Enums
{
    public enum JoinType
    {
        Inner,
        LeftOuter
    }

    public enum ReportPart
    {
        Detail,
        ReportFooter
    }

    /// <summary>
    /// The kinds of report; the first part of a report ID.
    /// </summary>
    public enum ReportFamily
    {
        IntersectionsAllByControl
    }

    /// <summary>
    /// One column of a generated report: its caption, the query column it shows and how wide it must be.
    /// </summary>
    public class ReportField
    {
        public ReportField(ReportPart part)
        {
            Part = part;
        }

        public ReportPart Part { get; }
        public bool AllowWrap { get; set; }
        public string FieldName { get; set; }
        public string FieldNameAbbreviation { get; set; }
        public string FieldColumnName { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// The longest text the column shows, which sets its width.
        /// </summary>
        public string LongestValue { get; set; }

        public string FieldFormat { get; set; }
        public Type DataType { get; set; }
    }

    /// <summary>
    /// A column of a report's detail section, optionally grouped, scripted or standing for a sub-report.
    /// </summary>
    public class ReportDetailField : ReportField
    {
        public enum GroupTypes
        {
            None,
            Footer
        }

        public ReportDetailField() : base(ReportPart.Detail)
        {
        }

        public int GroupNumber { get; set; }
        public bool HasGroup { get; set; }
        public GroupTypes GroupType { get; set; }
        public bool DisplayGroup { get; set; }
        public ViewType ViewType { get; set; }
        public bool IsCalculated { get; set; }
        public string VBScript { get; set; }
        public string TrueString { get; set; }
        public string FalseString { get; set; }

        /// <summary>
        /// The query columns holding the units of this field's value.
        /// </summary>
        public List<string> UnitColumns { get; } = new List<string>();

        public bool IsUnitsField { get; set; }
        public bool IsSubReport { get; set; }
        public string SubReportID { get; set; }
    }

    /// <summary>
    /// A report script (VBScript) that computes the value shown for the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReportScriptAttribute : Attribute
    {
        public ReportScriptAttribute(string vbScript)
        {
            VBScript = vbScript;
        }

        public string VBScript { get; }
    }

    /// <summary>
    /// A report of related entities printed inside an asset's report.
    /// </summary>
    public interface ISubEntityReport
    {
        IRelationshipResolver Relationship { get; }
        string Query { get; }
        string ReportID { get; }
    }

    /// <summary>
    /// The query columns that link a sub-report's rows to the rows of its parent report.
    /// </summary>
    public class SubReportQueryKey
    {
        public SubReportQueryKey(IRelationshipResolver relationship, string entityIDColumnName, string foreignIDColumnName)
        {
            Relationship = relationship;
            EntityIDColumnName = entityIDColumnName;
            ForeignIDColumnName = foreignIDColumnName;
        }

        public IRelationshipResolver Relationship { get; }
        public string EntityIDColumnName { get; }
        public string ForeignIDColumnName { get; }
    }

    public class NotImplementedExceptionEx : NotImplementedException
    {
        public NotImplementedExceptionEx(string message, string memberName) : base(memberName + ": " + message)
        {
            MemberName = memberName;
        }

        public string MemberName { get; }
    }
}
