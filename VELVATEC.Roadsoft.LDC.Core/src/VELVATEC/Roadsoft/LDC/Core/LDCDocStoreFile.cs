/*
 * File-store entry with settable raw bytes and a read-only name, reporting which modules reference
 * it and its reference count.
 */
using System.Collections.Generic;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared.FileStore;

namespace VELVATEC.Roadsoft.LDC.Core
{
 public interface LDCDocStoreFile : IFileStoreFile
 {
 byte [] File { get; set; }
 string Filename { get; }
 IEnumerable<RoadsoftModuleType> GetAllReferencedModules();
 int FileStoreReferenceCount ();
 }
}
