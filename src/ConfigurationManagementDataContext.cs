/*
 * Loads the whole configuration dictionary into memory as nested records, from projects down to
 * per-environment values. Each level is grouped by its parent key before the level above is built,
 * so children are attached by lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace ConfigurationManagement.Data
{
    /// <summary>Reads the configuration dictionary from its SQLite database</summary>
    public class ConfigurationManagementDataContext
    {
        public List<Project> Projects;

        public ConfigurationManagementDataContext(string connectionString)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                // Reads every row of a table or join fully into a DataTable, so nothing depends on
                // the connection after it closes.
                Func<string, DataRow[]> rows = table =>
                {
                    DataTable result = new DataTable();
                    result.Load(new SqliteCommand("SELECT * FROM " + table, connection).ExecuteReader());
                    return result.Select();
                };
                // Columns are read by position, so reordering table columns breaks the mapping.
                // Keys stay boxed objects, so a child's parent key in column 1 matches a parent's
                // key in column 0 only when both have the same type and value. A parent with no
                // children gets an empty sequence, not null.
                ILookup<object, SettingValue> values = rows("SettingValue NATURAL JOIN Environment").ToLookup(r => r[1], r => new SettingValue(r[3] as string, new Environment(r[4] as string)));
                ILookup<object, SolutionSetting> settings = rows("SolutionSetting").ToLookup(r => r[1], r => new SolutionSetting(r[2] as string, r[3] as string, values[r[0]]));
                ILookup<object, Solution> solutions = rows("Solution").ToLookup(r => r[1], r => new Solution(r[2] as string, settings[r[0]]));
                Projects = rows("Project").Select(r => new Project(r[1] as string, solutions[r[0]])).ToList();
            }
        }
    }

    /// <summary>A project, with its solutions</summary>
    public record Project(string ProjectName, IEnumerable<Solution> Solutions);

    /// <summary>A solution, with its settings</summary>
    public record Solution(string SolutionName, IEnumerable<SolutionSetting> SolutionSettings);

    /// <summary>A setting, its default and values</summary>
    public record SolutionSetting(string SettingTag, string DefaultValue, IEnumerable<SettingValue> SettingValues);

    /// <summary>A value in one environment</summary>
    public record SettingValue(string SettingValue1, Environment Environment);

    /// <summary>An environment, such as Test or Live</summary>
    public record Environment(string EnvironmentName);
}
