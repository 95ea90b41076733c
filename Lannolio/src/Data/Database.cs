/*
 * Provides local SQLite storage through an abstract base whose subclasses supply the schema
 * version, table creation, migrations and reset. Every subclass shares one static connection
 * wrapper, which is created on first request. CheckDatabaseUpdate compares the version stored in
 * app settings with the subclass's DatabaseVersion and, on a mismatch, runs CreateDb and then the
 * migrations before saving the new version. The wrapper runs every data call under a single lock
 * over one SQLiteConnection.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Plugin.Settings;
using I18NPortable;
using System.Linq;
using SQLite;

// ReSharper disable once CheckNamespace
namespace Lannolio.Data {
    public abstract class Database {
        public static Database Current;

        /// <summary>
        /// Static, so every Database subclass and instance gets the same wrapper, and with it the
        /// same connection and lock.
        /// </summary>
        private static DatabaseConnectionWrapper Connection;

        public abstract int DatabaseVersion();
        protected abstract void CheckDatabaseMigrations(int db_version, int db_version_old);
        
        public abstract void CreateDb();
        public abstract void ResetAll();

        /// <summary>
        /// Creates the wrapper on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public DatabaseConnectionWrapper GetConnection() {
            if (Connection == null) {
                Connection = new DatabaseConnectionWrapper();
            }
            return Connection;
        }
        
        /// <summary>
        /// CreateDb runs before the migrations so they find the tables in place, and the version is
        /// saved last, so if either step throws the check runs again next time. Example: nothing
        /// stored reads as 0 and DatabaseVersion returns 3, so CreateDb runs, then
        /// CheckDatabaseMigrations(3, 0), and 3 is stored.
        /// </summary>
        public void CheckDatabaseUpdate() {
            int db_ver = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("db_version", 0);
            if (db_ver != DatabaseVersion()) {
                CreateDb();
                CheckDatabaseMigrations(DatabaseVersion(), db_ver);
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("db_version", DatabaseVersion());
            }
        }

        private void DebugQuery(params string[] args) {
            var query = args[0];
            for (var i = 1; i < args.Length; i++) {
                query = Helper.ReplaceFirstOccurrence(query, "?", "\"" + args[i] + "\"");
            }
        }
    }

    public class DatabaseConnectionWrapper : IDisposable {
        private readonly SQLiteConnection Connection;
        private readonly object Lock = new object();

        public DatabaseConnectionWrapper() {
            var databasePath = Helper.GetLocalPath("db.db3");
            // The final argument is sqlite-net's storeDateTimeAsTicks flag.
            Connection = new SQLiteConnection(databasePath, SQLite.SQLiteOpenFlags.Create | SQLite.SQLiteOpenFlags.FullMutex | SQLite.SQLiteOpenFlags.ReadWrite, true);
        }

        /// <summary>
        /// Calls SQLiteConnection.Query&lt;T&gt;(string, object[]) by reflection so that T can be
        /// closed at run time; each condition binds to a ? placeholder in order, as a string. A
        /// null list throws at ToArray.
        /// </summary>
        public List<T> DinamicQuery<T>(string query, List<string> conditions)
            where T : new() {
            lock(Lock) {
                return (List<T>)typeof(SQLiteConnection).GetMethod("Query", new Type[] { typeof(string), typeof(object[]) })
                    .MakeGenericMethod(typeof(T)).Invoke(Connection, new object[] { query, conditions.ToArray() });
            }
        }

        public List<T> Query<T>(string query, params object[] args)
            where T : new() {
            lock(Lock) {
                return Connection.Query<T>(query, args);
            }
        }

        public void Insert<T>(T entity) {
            lock(Lock) {
                Connection.Insert(entity);
            }
        }

        public int Update<T>(T entity) {
            lock(Lock) {
                return Connection.Update(entity);
            }
        }

        public void Delete<T>(T entity) {
            lock(Lock) {
                Connection.Delete(entity);
            }
        }

        public void CreateTable<T>() {
            lock(Lock) {
                Connection.CreateTable<T>();
            }
        }
        
        public void Dispose() {
            Connection.Dispose();
        }
    }
    
    public class Message {
    }

    public class SyncMessage {
    }
}
