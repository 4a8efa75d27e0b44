/*
 * Exports one solution's settings from the configuration dictionary database to an XML file as an
 * MSBuild task. Execute looks up the project and then the solution by name. It reshapes the
 * solution's settings into a Configuration holding a single settings group and serializes that
 * group to OutputPath. Any failure is logged to the build log and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using ConfigurationManagement.Data;

namespace ConfigurationManagement.MsBuild
{
    /// <summary>
    /// Use this task to export a project dictionary
    /// </summary>
    public class ExportDictionary : Task
    {

        #region Properties

        /// <summary>
        /// All four inputs are set from the build script and can only be read inside this task.
        /// </summary>
        [Required]
        public string SolutionName { private get; set; }
        [Required]
        public string ProjectName { private get; set; }
        [Required]
        public string OutputPath { private get; set; }
        [Required]
        public string DictionaryConnectionString { private get; set; }

        #endregion

        #region Public methods

        public override bool Execute()
        {
            try {
                ConfigurationManagementDataContext dc = new ConfigurationManagementDataContext(DictionaryConnectionString);

                // Counting first turns a missing project into a readable message. The Single call
                // below still throws if two projects share the name.
                if (dc.Projects.Count(p => p.ProjectName == ProjectName)==0)
                    throw new ApplicationException("The project does not exist");

                Project project = dc.Projects.Single(p => p.ProjectName == ProjectName);

                // The solution is looked up only among this project's solutions, so the same
                // solution name under another project is ignored.
                if (project.Solutions.Count(s => s.SolutionName == SolutionName)==0)
                    throw new ApplicationException("The solution does not exist");

                Solution solution = project.Solutions.Single(s => s.SolutionName == SolutionName);
                
                //
                // Convert the solution into a ConfigurationSettingsGroup for export
                //
                Configuration config = new Configuration();
                List<ConfigurationSettingsGroup> groups = new List<ConfigurationSettingsGroup>();
                // Each solution setting becomes a tag carrying its key and default, and each of
                // its values becomes an environment entry named after that value's environment.
                ConfigurationSettingsGroup g = new ConfigurationSettingsGroup
                {
                    Name = SolutionName,
                    Tag = solution.SolutionSettings
                        .Select(solutionSetting => new ConfigurationSettingsGroupTag
                        {
                            Key = solutionSetting.SettingTag,
                            DefaultValue = solutionSetting.DefaultValue,
                            Environment = solutionSetting.SettingValues
                                .Select(environmentSetting => new ConfigurationSettingsGroupTagEnvironment
                                {
                                    ConfigurationValue = environmentSetting.SettingValue1,
                                    Name = environmentSetting.Environment.EnvironmentName
                                }).ToArray()
                        }).ToArray()
                };
                groups.Add(g);
                config.SettingsGroup = groups.ToArray();

                // FileMode.Create replaces any existing file at OutputPath.
                using (FileStream stream = System.IO.File.Open(OutputPath,FileMode.Create, FileAccess.Write))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(Configuration)); 
                    xs.Serialize(stream, config);
                    stream.Flush();
                }
            }
            catch(Exception exep)
            {
                Log.LogErrorFromException(exep);
                // After logging, the exception still propagates, so true is returned only when the
                // export succeeds.
                throw;
            }

            return true;
        }

        #endregion
    }
}
