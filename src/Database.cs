/*
 * Opens a SQLite file through Microsoft.Data.Sqlite and maps query rows onto plain classes such as
 * the Base_ types. Singleton creates one holder lazily, and its DBH stays null until InitDB runs,
 * so InitDB must come first. Each DBHelper call opens its own connection, runs one command and
 * disposes it, so no connection is shared between calls. SelectDB fills fields by reflection, and
 * UpdateDB binds values as parameters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;

/// <summary>
/// Holds the game's database helper.
/// </summary>
public class Singleton
{
    private static Singleton instance;
    public DBHelper DBH;

    /// <summary>
    /// The holder is created on first access, without a lock; the DBHelper inside it is set only by
    /// InitDB.
    /// </summary>
    public static Singleton Instance
    {
        get
        {
            if (instance == null)
                instance = new Singleton();
            return instance;
        }
    }

    /// <summary>
    /// Opens persistentDataPath/game.db and makes the tables of the schema that are missing.
    /// </summary>
    public void InitDB()
    {
        // Application.persistentDataPath is read at call time, so it must already be set, as
        // Program sets it before anything else runs; each call replaces DBH.
        DBH = new DBHelper(Path.Combine(Application.persistentDataPath, "game.db"));
        // The whole schema text is sent through one Execute call.
        DBH.Execute(Resources.Load<TextAsset>("schema").text);
    }
}

public class DBHelper
{
    private string connectionString;

    public DBHelper(string file)
    {
        // The builder puts the file path into a well-formed connection string, so a path
        // containing spaces still works.
        connectionString = new SqliteConnectionStringBuilder { DataSource = file }.ToString();
    }

    /// <summary>
    /// The caller owns the open connection, and every public method disposes it with using.
    /// </summary>
    private SqliteConnection Open()
    {
        SqliteConnection connection = new SqliteConnection(connectionString);
        connection.Open();
        return connection;
    }

    public void Execute(string sql)
    {
        using (SqliteConnection connection = Open())
        using (SqliteCommand command = connection.CreateCommand())
        {
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// SELECT * FROM table WHERE where order; each row fills the fields of T named as its columns.
    /// </summary>
    public List<T> SelectDB<T>(string table, string where, string order) where T : new()
    {
        List<T> rows = new List<T>();
        using (SqliteConnection connection = Open())
        using (SqliteCommand command = connection.CreateCommand())
        {
            // where and order are pasted in as given, so where must not be empty (pass "1=1" for
            // all rows). For example, ("base_copy", "id=3", "") gives "SELECT * FROM base_copy
            // WHERE id=3 ".
            command.CommandText = "SELECT * FROM " + table + " WHERE " + where + " " + order;
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    T row = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Columns are matched to public instance fields, ignoring case, so a
                        // column GOLDNUM fills goldNum. A column with no field is skipped, and a
                        // field with no column keeps its default.
                        FieldInfo field = typeof(T).GetField(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        // A NULL cell leaves the default. Otherwise SQLite's long, double or
                        // string is converted, for example INTEGER 5 to int id 5; a long outside
                        // int range throws OverflowException.
                        if (field != null && !reader.IsDBNull(i))
                            field.SetValue(row, Convert.ChangeType(reader.GetValue(i), field.FieldType, CultureInfo.InvariantCulture));
                    }
                    rows.Add(row);
                }
            }
        }
        return rows;
    }

    public T SelectFirstDB<T>(string table, string where, string order) where T : class, new()
    {
        // All matching rows are read and the first is kept; null when none match.
        List<T> rows = SelectDB<T>(table, where, order);
        return rows.Count > 0 ? rows[0] : null;
    }

    /// <summary>
    /// The values are bound as parameters; where is used as it is given.
    /// </summary>
    public void UpdateDB(string table, Hashtable values, string where)
    {
        using (SqliteConnection connection = Open())
        using (SqliteCommand command = connection.CreateCommand())
        {
            List<string> sets = new List<string>();
            foreach (DictionaryEntry value in values)
            {
                // Each key gives "key=$key" plus a bound value, so {gold: 10} with where "id=1"
                // becomes "UPDATE t SET gold=$gold WHERE id=1". An empty Hashtable leaves "SET
                // WHERE", which SQLite rejects.
                sets.Add(value.Key + "=$" + value.Key);
                command.Parameters.AddWithValue("$" + value.Key, value.Value);
            }
            command.CommandText = "UPDATE " + table + " SET " + string.Join(",", sets) + " WHERE " + where;
            command.ExecuteNonQuery();
        }
    }
}

/// <summary>
/// Field names must match the column names, in any case, for SelectDB to fill them.
/// </summary>
public class Base_charge
{
    public int id;
    public string fpid;
    public string name;
    public string info;
    public float price;
    public int isShow;
}

public class Base_skill
{
    public int id;
    public string info;
}

public class Base_fight
{
    public int id;
    public string data;
}

public class Base_copy
{
    public int id;
    public float goldNum;
    public float GoldOut;
    public string Wave;
}

/// <summary>
/// One ad cell's reward: get is the comma list of rewards by copy count.
/// </summary>
public class Base_costGet
{
    public int id;
    public string get;
}
