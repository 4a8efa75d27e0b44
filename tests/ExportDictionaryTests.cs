/*
 * Tests the export task end to end. Each test builds a fresh SQLite dictionary from the schema and
 * sample scripts, runs the task with a mocked build engine, and reads the written XML back for
 * checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Build.Framework;
using Microsoft.Data.Sqlite;
using Moq;
using Xunit;

namespace ConfigurationManagement.MsBuild.Tests
{
    /// <summary>Runs the task on the example, as MSBuild does</summary>
    public class ExportDictionaryTests
    {
        private static Configuration Export(string projectName, string solutionName)
        {
            string folder = Directory.CreateTempSubdirectory().FullName + "/";
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + folder + "db"))
            {
                connection.Open();
                // Paths assume the tests run four folders below the repository root, and the
                // schema and sample scripts run as one batch.
                new SqliteCommand(File.ReadAllText("../../../../src/Dictionary.sql") + File.ReadAllText("../../../../example/Sample.sql"), connection).ExecuteNonQuery();
            }
            // Pre-fills the output with junk, so the XML reads back only if the task replaces the
            // whole file.
            File.WriteAllText(folder + "xml", new string('x', 9999));
            Assert.True(new ExportDictionary { ProjectName = projectName, SolutionName = solutionName, OutputPath = folder + "xml",
                DictionaryConnectionString = "Data Source=" + folder + "db", BuildEngine = new Mock<IBuildEngine>().Object }.Execute());
            return (Configuration)new XmlSerializer(typeof(Configuration)).Deserialize(File.OpenRead(folder + "xml"));
        }

        [Fact]
        public void ExportWritesTheSolutionSettingsPerEnvironment()
        {
            // An entry such as Cdn= shows an empty default. Each default is followed by its
            // environment values, so Db has the default db plus Test and Live overrides.
            Assert.Equal("Web: Db=db Test=test-db Live=live-db, Cdn= Live=cdn", string.Join("; ", Export("Shop", "Web").SettingsGroup.Select(g => g.Name + ": "
                + string.Join(", ", g.Tag.Select(t => t.Key + "=" + t.DefaultValue + string.Concat(t.Environment.Select(e => " " + e.Name + "=" + e.ConfigurationValue)))))));
        }

        [Fact]
        public void ExportFailsForAMissingProjectOrSolution()
        {
            Assert.Equal("The project does not exist", Assert.Throws<ApplicationException>(() => Export("Nowhere", "Web")).Message);
            // Billing must exist without an Api solution, so this message comes from the solution
            // check and not the project check.
            Assert.Equal("The solution does not exist", Assert.Throws<ApplicationException>(() => Export("Billing", "Api")).Message);
        }
    }
}
