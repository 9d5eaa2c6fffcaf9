/*
 * Copies a directory tree. Each level creates the target folder, copies its files into it, then
 * recurses into each subfolder.
 */
namespace EasyStorage.Common.Infrastructure.FileSystem
{
    public class DirectoryService
    {
        public void CopyDirectoryRecursively(string sourceDir, string targetDir)
        {
            var source = new DirectoryInfo(sourceDir);
            var target = new DirectoryInfo(targetDir);
            
            CopyDirectoryInternal(source, target);
        }
        
        private void CopyDirectoryInternal(DirectoryInfo source, DirectoryInfo target)
        {
            // CreateDirectory does nothing when the folder already exists, so copying into an
            // existing target merges into it.
            Directory.CreateDirectory(target.FullName);

            foreach (var sourceFile in source.GetFiles())
            {
                // Passing true overwrites files of the same name that already exist in the target.
                sourceFile.CopyTo(Path.Combine(target.FullName, sourceFile.Name), true);
            }

            foreach (var sourceSubdir in source.GetDirectories())
            {
                var subdir = target.CreateSubdirectory(sourceSubdir.Name);
                CopyDirectoryInternal(sourceSubdir, subdir);
            }
        }
    }
}
