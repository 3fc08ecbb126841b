/*
 * One row of the update chooser, starting unselected. GetFileName gives the last segment of Path,
 * which is matched against dependency names. Equals is not overridden, so comparisons are by
 * reference.
 */
using System;

namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    public class UpdateItem
    {

        public UpdateItem(String name, String path, DateTime release)
        {
            Name = name;
            Path = path;
            ReleaseDate = release;
            Selected = false;
        }

        public string GetFileName()
        {
            return System.IO.Path.GetFileName(Path);
        }

        public String Name { get; set; }
        public String Path { get; set; }
        public DateTime ReleaseDate { get; set; }
        public Boolean Selected {get;set;}

    }
}
