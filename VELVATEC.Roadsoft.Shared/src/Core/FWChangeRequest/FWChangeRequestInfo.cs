using System;

namespace DALRINOR.Roadsoft.Shared.FWChangeRequest
{
    /// <summary>
    /// A road network (framework) correction request as it is submitted: what is wrong, where, who reports it and
    /// the supporting image.
    /// </summary>
    public class FWChangeRequestInfo
    {
        /// <summary>
        /// Every value is stored as given and none is checked, so any reference may be null. The
        /// serializer writes an empty element for each null string.
        /// </summary>
        public FWChangeRequestInfo(DateTime createdDate, string frameworkVersion, byte[] image, string imageName, DateTime submittedDateUtc,
            string description, string title, string firstName, string lastName, string email, string employer,
            string latitude, string longitude, string roadsoftVersion, int? prNo, string roadName)
        {
            CreatedDate = createdDate;
            FrameworkVersion = frameworkVersion;
            Image = image;
            ImageName = imageName;
            SubmittedDateUtc = submittedDateUtc;
            Description = description;
            Title = title;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Employer = employer;
            Latitude = latitude;
            Longitude = longitude;
            RoadsoftVersion = roadsoftVersion;
            PRNo = prNo;
            RoadName = roadName;
        }

        public DateTime CreatedDate { get; }
        public string FrameworkVersion { get; }
        public byte[] Image { get; }
        public string ImageName { get; }
        /// <summary>
        /// Serialized as UTC, while CreatedDate keeps whatever Kind it was built with.
        /// </summary>
        public DateTime SubmittedDateUtc { get; }
        public string Description { get; }
        public string Title { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Employer { get; }
        /// <summary>
        /// Kept as text and sent without parsing, so their format is whatever the caller supplied.
        /// </summary>
        public string Latitude { get; }
        public string Longitude { get; }
        public string RoadsoftVersion { get; }
        public int? PRNo { get; }
        public string RoadName { get; }
    }
}
