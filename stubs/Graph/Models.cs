// Stand-in for the Microsoft Graph v4 model classes the OneDrive parts read (drive items, versions, users, errors, collection pages).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Microsoft.Graph
{
    public class Entity
    {
        public string Id { get; set; }
    }

    public class DriveItem : Entity
    {
        public string Name { get; set; }
        public long? Size { get; set; }
        public DateTimeOffset? LastModifiedDateTime { get; set; }
        public FileObject File { get; set; }
        public Folder Folder { get; set; }
        [JsonExtensionData]
        public IDictionary<string, object> AdditionalData { get; set; } = new Dictionary<string, object>();
    }

    /// <summary>Graph's "file" facet (named so it does not clash with System.IO.File).</summary>
    public class FileObject
    {
        public string MimeType { get; set; }
    }

    public class Folder
    {
        public int? ChildCount { get; set; }
    }

    public class DriveItemVersion : Entity
    {
        public long? Size { get; set; }
        public DateTimeOffset? LastModifiedDateTime { get; set; }
    }

    public class User : Entity
    {
        public string DisplayName { get; set; }
        public string UserPrincipalName { get; set; }
    }

    public class Error
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    public class ServiceException : Exception
    {
        public ServiceException(Error error) : base(error.Code + ": " + error.Message) { Error = error; }
        public Error Error { get; }
    }

    public interface ICollectionPage<T> : IList<T> { }
    public interface IDriveItemChildrenCollectionPage : ICollectionPage<DriveItem> { }
    public interface IDriveItemVersionsCollectionPage : ICollectionPage<DriveItemVersion> { }
    public interface IGraphServiceUsersCollectionPage : ICollectionPage<User> { }
    /// <summary>
    /// Plain lists without the NextPageRequest that the Graph SDK's collection pages carry, so a
    /// listing here is always a single page.
    /// </summary>
    public class DriveItemChildrenCollectionPage : List<DriveItem>, IDriveItemChildrenCollectionPage { }
    public class DriveItemVersionsCollectionPage : List<DriveItemVersion>, IDriveItemVersionsCollectionPage { }
    public class GraphServiceUsersCollectionPage : List<User>, IGraphServiceUsersCollectionPage { }
}
