/*
 * Keeps a local database and a folder of server files in step with a server. Start runs a full
 * sync when no last-sync time is stored, and otherwise a diff sync from that time. Each path
 * downloads JSON, streams it through DinamicStreamJsonParser on a worker thread, writes rows
 * through conn and queues needed files in filesTodownload. It then downloads those files one at a
 * time, unpacks tgz archives and stores the new sync time. Progress and start, end and error
 * events go out through the SyncAction delegates, so those, the URL builders and
 * PropertyToTypeDict must be set before Start.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lannolio.Data;
using Lannolio.Network;
using Plugin.Settings;
using System.Reflection;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace Lannolio.Data {

	/// <summary>
	/// Start sets the device, paths and connection that the private steps read, so it must run
	/// first; overlapping runs on one instance would share filesTodownload.
	/// </summary>
	public class Sync {

		/// <summary>
		/// Each is invoked with no null check; update events receive a double from 0 to 1, while
		/// start, end and error events receive null.
		/// </summary>
		public SyncAction FullSyncStart, FullSyncUpdate, FullSyncEnd,
			DiffSyncStart, DiffSyncUpdate, DiffSyncEnd, SyncError;

		/// <summary>
		/// One queued download; IsTgz makes extractFilesWithProgress unpack the file after it is
		/// saved.
		/// </summary>
		private class FileToDownload
		{
			public string DownloadUrl, FilePath;
			public bool IsTgz;
		}

		/// <summary>
		/// Keyed by download URL, so a file that several rows reference is fetched only once;
		/// filled during parsing and read afterwards.
		/// </summary>
		Dictionary<string, FileToDownload> filesTodownload = new Dictionary<string, FileToDownload>();

		/// <summary>
		/// Maps type names found in the JSON to model types; the delete check indexes it by name,
		/// so an unknown name throws and ends up in SyncError.
		/// </summary>
		public Dictionary<String, Type> PropertyToTypeDict;

		/// <summary>
		/// Build request URLs from a last-sync time and the device id; the full sync passes an
		/// empty time.
		/// </summary>
		public SyncSetting SyncAllUrl, SyncModifiedUrl, SyncDeletedUrl;

		/// <summary>
		/// Settings key for the last sync time; an empty or missing value makes Start run a full
		/// sync.
		/// </summary>
		public string CrossSettingsKey = "last_sync";
		public string AllJsonFilename = "all.json";
		public string AllUpdatedJsonFilename = "all_updated.json";
		public string AllDeletedJsonFilename = "all_deleted.json";

		public enum SyncOperation
		{
			OTHER,
			DOWNLOAD_DATA,
			UPDATE_DATABASE
		}

		public delegate void SyncAction(object progress, SyncOperation operation);

		public delegate string SyncSetting(string time, string device);

		string syncFilesPath;
		string jsonPathAll, jsonPathUpdated, jsonPathDeleted;
		string device;

		DatabaseConnectionWrapper conn;

		/// <summary>
		/// Passed to every file's StartDownload.
		/// </summary>
		public HttpClientDownloadWithProgress.Authenticator Authenticator;

		/// <summary>
		/// Unpacks a .tgz into "&lt;path&gt;_extract" on a worker thread and then deletes the
		/// archive; the update pass and the deleted-list pass find extracted content by this same
		/// suffix.
		/// </summary>
		public static async Task extractArchive(string tgzPath)
		{

			await Task.Run(() =>
			{ 
				using (Stream inStream = File.OpenRead(tgzPath))
				{
					Stream gzipStream = new GZipInputStream(inStream);

					var folderName = tgzPath + "_extract";
					Directory.CreateDirectory(folderName);

					// The trailing separator stops the prefix check below from accepting a sibling
					// folder such as "<path>_extract2".
					var extractBase = Path.GetFullPath(folderName);
					if (!extractBase.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
					{
						extractBase += Path.DirectorySeparatorChar;
					}

					TarInputStream tarStream = new TarInputStream(gzipStream);
					TarEntry entry;
					while ((entry = tarStream.GetNextEntry()) != null)
					{
						// Leading slashes are stripped so rooted entry names land inside the
						// folder; names that still resolve outside it, like "../../x", are
						// skipped.
						var entryName = entry.Name.TrimStart('/', '\\');
						var target = Path.GetFullPath(Path.Combine(extractBase, entryName));
						if (!target.StartsWith(extractBase, StringComparison.Ordinal))
						{
							continue;
						}

						if (entry.IsDirectory)
						{
							Directory.CreateDirectory(target);
							continue;
						}

						// Parent folders are created here because an archive may list a file
						// without a separate directory entry for it.
						Directory.CreateDirectory(Path.GetDirectoryName(target));
						using (var outStream = File.Create(target))
						{
							tarStream.CopyEntryContents(outStream);
						}
					}
					tarStream.Close();

					gzipStream.Close();
					inStream.Close();

					// The archive is deleted only after every entry is written; an exception
					// leaves it in place.
					File.Delete(tgzPath);
				}

			});
		}

		/// <summary>
		/// Reads the stored sync time and converts it with Helper.TimeToDateTime; ResetAll stores
		/// an empty string under this key.
		/// </summary>
		public static DateTime GetLastSync(string CrossSettingsKey)
		{
			return Helper.TimeToDateTime(CrossSettings.Current.GetValueOrDefault(CrossSettingsKey, "", null));
		}

		/// <summary>
		/// Sets the per-run state that every later step reads, then picks the kind of sync.
		/// </summary>
		public async Task Start()
		{
			device = Helper.DeviceIdentifier();

			syncFilesPath =  Helper.GetLocalPath("") + "/files/";
			Directory.CreateDirectory(syncFilesPath);

			jsonPathAll = Helper.GetLocalPath(AllJsonFilename);
			jsonPathUpdated = Helper.GetLocalPath(AllUpdatedJsonFilename);
			jsonPathDeleted = Helper.GetLocalPath(AllDeletedJsonFilename);

			conn = Database.Current.GetConnection();
			// Drops files queued by an earlier run of this instance.
			filesTodownload.Clear();

			String last_sync = CrossSettings.Current.GetValueOrDefault(CrossSettingsKey, "", null);

			try
			{
				
				if(String.IsNullOrEmpty(last_sync)){
					await syncAll();
					return;	
				}

				await syncDiff(last_sync);

			}catch(Exception){
				// A failure in either path lands here before the sync time is saved, so the next
				// Start repeats from the old time.
				SyncError(null, SyncOperation.OTHER);
			}
		}

		/// <summary>
		/// Fetches the deleted and modified lists for changes since time, applies them to the
		/// database, then fetches and unpacks the files they need.
		/// </summary>
		private async Task syncDiff(string time)
		{
			DiffSyncStart(null, SyncOperation.OTHER);

			var downloads = new Dictionary<string, FileToDownload>();

			// Both downloads are keyed by URL, so the two builders must return different URLs or
			// Add throws.
			var url = SyncDeletedUrl(time, device);
			downloads.Add(url, new FileToDownload
			{
				DownloadUrl = url,
				FilePath = jsonPathDeleted,
            });

			url = SyncModifiedUrl(time, device);
			downloads.Add(url, new FileToDownload
			{
				DownloadUrl = url,
				FilePath = jsonPathUpdated,
			});

			await downloadFilesWithProgress(DiffSyncUpdate, downloads);

			var totalActions = 1;
			var currentAction = 0;

			// Parsing runs on the thread pool, while progress reports are posted to the main
			// thread.
			await Task.Run(() =>{

				Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
					callSyncAction(DiffSyncUpdate, SyncOperation.UPDATE_DATABASE, 1, totalActions, currentAction);
				});
				currentAction++;

				// Runs before parseJsonUpdate, so rows upserted from the modified list are not
				// checked against the id list in this run.
				parseJsonDeletedCheckLocal();

				Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
					// With totalActions 1 and currentAction 1, callSyncAction computes 0.01 + 1
					// and caps the result at 1.
					callSyncAction(DiffSyncUpdate, SyncOperation.UPDATE_DATABASE, 1, totalActions, currentAction);
				});
            
				parseJsonUpdate();
            
			});

			// filesTodownload was filled by parseJsonUpdate; the downloads come first because
			// extraction reads the saved files.
			await downloadFilesWithProgress(DiffSyncUpdate, filesTodownload);
			await extractFilesWithProgress(DiffSyncUpdate, filesTodownload);

			// Saved only after every step has finished without throwing.
			CrossSettings.Current.AddOrUpdateValue(CrossSettingsKey, Helper.Time());

			DiffSyncEnd(null, SyncOperation.OTHER);
		}

		/// <summary>
		/// Downloads the full dump, inserts every object, queues the files those objects need, then
		/// downloads and unpacks them.
		/// </summary>
		private async Task syncAll()
		{
			FullSyncStart(null, SyncOperation.OTHER);

			var downloads = new Dictionary<string, FileToDownload>();

			var url = SyncAllUrl("", device);
			downloads.Add(url, new FileToDownload
			{
				DownloadUrl = url,
				FilePath = jsonPathAll,
			});

			await downloadFilesWithProgress(FullSyncUpdate, downloads);

			await Task.Run(()=>{

				var totalActions = 1;
				var currentAction = 0;

                // Set by NewTypeFoundCallback; it applies to the objects reported after it, until
                // the next type.
                var currentObjectIsSyncableFile = false;

				double currentRow = 0;
				double total_rows = 0;

				using var sr = new StreamReader(jsonPathAll);

				// Starts at -1, so the first object, at 0 percent, triggers a report.
				int oldPerc = -1;

				var parser = new DinamicStreamJsonParser()
				{
					StreamReader = sr,
					PropertyToType = PropertyToTypeDict,
					ObjectFoundCallback = (obj) =>
					{
						// Insert errors are swallowed so the import goes on with the next object.
						try
						{
							conn.Insert(obj); 
						}catch(Exception){}

						if(currentObjectIsSyncableFile){
                            
							var syncableFile = (SyncableDownloadFile)obj;
							var downloadUrl = syncableFile.GetDownloadUrl();
							var filePath = syncableFile.GetName();
                            var isTgz = syncableFile.IsTgzArchive();
							var localFilePath = getLocalFilePath(filePath);

							// Queued only when the name resolves inside the files folder, the URL
							// is neither the dump URL nor already queued, and NeedDownload, given
							// no old path, asks for it.
							if(localFilePath != null && !downloads.ContainsKey(downloadUrl) && ! filesTodownload.ContainsKey(downloadUrl) &&
                              syncableFile.NeedDownload(null, localFilePath)){

								filesTodownload.Add(downloadUrl, new FileToDownload{
									DownloadUrl = downloadUrl,
									FilePath = localFilePath,
                                    IsTgz = isTgz,

								});
							}

						}

						// Example: with total_rows 250, row 5 gives 2 percent; a report is posted
						// only when the whole-number percent changes.
						var perc = currentRow / total_rows * 100;

						if (oldPerc != (int)perc)
						{
							Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
								callSyncAction(FullSyncUpdate, SyncOperation.UPDATE_DATABASE, perc, totalActions, currentAction);
							});

						}

						currentRow++;
						oldPerc = (int)perc;

					},

					TotalRowsFoundCallback = (obj) =>
					{
						// The parser reports the row count as a boxed Int32.
						total_rows = Convert.ToDouble((Int32)obj);
					},

					NewTypeFoundCallback = (obj, name) => {
						currentObjectIsSyncableFile = isSyncableDownloadFile(obj);
					},


                };

				parser.Parse();

			});

			await downloadFilesWithProgress(FullSyncUpdate, filesTodownload);
			await extractFilesWithProgress(FullSyncUpdate, filesTodownload);

			CrossSettings.Current.AddOrUpdateValue(CrossSettingsKey, Helper.Time());

			FullSyncEnd(null, SyncOperation.OTHER);
		}


		/// <summary>
		/// True when the runtime type implements SyncableDownloadFile, directly or through a base
		/// type.
		/// </summary>
		private static bool isSyncableDownloadFile(Object obj)
		{
			List<Type> interfaces = new List<Type>(obj.GetType().GetInterfaces());
			return interfaces.Contains(typeof(SyncableDownloadFile));
		}

		private static bool isSyncableUploadFile(Object obj)
		{
			List<Type> interfaces = new List<Type>(obj.GetType().GetInterfaces());
			return interfaces.Contains(typeof(SyncableUploadFile));
		}


		/// <summary>
		/// Upserts each modified object; for file-bearing types it first compares with the stored
		/// row to decide whether to remove the old file and queue the new one.
		/// </summary>
		private void parseJsonUpdate() {

			var currentObjectIsSyncableFile = false;

			using var sr = new StreamReader(jsonPathUpdated);

			var parser = new DinamicStreamJsonParser()
			{
				StreamReader = sr,
				PropertyToType = PropertyToTypeDict,
				ObjectFoundCallback = (obj) =>
				{
						
					if (currentObjectIsSyncableFile)
					{
						var syncableDownloadFile = (SyncableDownloadFile)obj;
						string downloadUrl = syncableDownloadFile.GetDownloadUrl();
						string filename = syncableDownloadFile.GetName();
						var needToBeExtracted= syncableDownloadFile.IsTgzArchive();
                        var filePath = getLocalFilePath(filename);

                        // Looked up before conn.Update below, because after the update the stored
                        // row would already hold the server values and the old file name would be
                        // lost.
                        var syncableFileFromLocalDb = getSyncableFileFromObj(obj);

						if(syncableFileFromLocalDb != null){
							string localFilename = syncableFileFromLocalDb.GetName();
							var filePathOnDevice = getLocalFilePath(localFilename);
							// getLocalFilePath gives null for a name that would escape the files
							// folder; then nothing is deleted or queued.
							if(localFilename != null && filePath != null && filePathOnDevice != null){

								if(syncableDownloadFile.NeedDownload(filePathOnDevice, filePath)){

									// The old file and any extracted folder are removed first; the
									// new file is then saved under filePath, which may be a
									// different name.
									File.Delete(filePathOnDevice);

									if (syncableFileFromLocalDb.IsTgzArchive())
									{
										var archDirectory = filePathOnDevice + "_extract";
										if (Directory.Exists(archDirectory))
										{
											Directory.Delete(archDirectory, true);
										}
									}

									if(!filesTodownload.ContainsKey(downloadUrl))
										filesTodownload.Add(downloadUrl, new FileToDownload
										{
											DownloadUrl = downloadUrl,
											FilePath = filePath,
											IsTgz = needToBeExtracted
										});
								}


							}
						}else{
							// No stored row yet, so NeedDownload gets null as the old path, as in
							// the full sync.
							if (filePath != null && syncableDownloadFile.NeedDownload(null, filePath))
							{
								if(!filesTodownload.ContainsKey(downloadUrl)){
									filesTodownload.Add(downloadUrl, new FileToDownload
									{
										DownloadUrl = downloadUrl,
										FilePath = filePath,
										IsTgz = needToBeExtracted

									});
								}
							}
						}
						
					}

					// Update returns the number of rows changed; 0 means the id is not stored
					// locally, so the object is inserted instead.
					if (conn.Update(obj) == 0)
					{
						conn.Insert(obj);
					}

				},

				NewTypeFoundCallback = (obj, name) => {
					currentObjectIsSyncableFile = isSyncableDownloadFile(obj);
				},

			
			};

			parser.Parse();

		}


		private void parseJsonDeleted()
		{

			var currentObjectIsSyncableFile = false;

			using var sr = new StreamReader(jsonPathDeleted);

			var parser = new DinamicStreamJsonParser()
			{
				StreamReader = sr,
				PropertyToType = PropertyToTypeDict,
				ObjectFoundCallback = (obj) =>
				{

					if (currentObjectIsSyncableFile)
					{
                        var syncableFile = getSyncableFileFromObj(obj);
                        

						if (syncableFile != null && getLocalFilePath(syncableFile.GetName()) != null)
						{
                            string fn = syncableFile.GetName();
							File.Delete(getLocalFilePath(fn));

							if(syncableFile.IsTgzArchive()){
								var extractName = getLocalFilePath(fn) + "_extract";
								if(Directory.Exists(extractName)){
									Directory.Delete(extractName, true);
								}
							}

						}
					}

					try
					{
						conn.Delete(obj);
					}catch(Exception){}

				},

				NewTypeFoundCallback = (obj, name) => {
					currentObjectIsSyncableFile = isSyncableDownloadFile(obj);
				},


			};

			parser.Parse();

		}


		/// <summary>
		/// Treats the deleted list as the ids the server still has for each type. After parsing,
		/// each local row of a listed type whose id is not in that list is deleted; types absent
		/// from the file are left alone.
		/// </summary>
		private void parseJsonDeletedCheckLocal()
		{
		
			var serverObjs = new Dictionary<Type, List<string>>();
			Type currentType = null;

			using var sr = new StreamReader(jsonPathDeleted);

			var parser = new DinamicStreamJsonParser()
			{
				StreamReader = sr,
				PropertyToType = PropertyToTypeDict,
				ObjectFoundCallback = (obj) =>
				{
					try
					{
                        // The id must be a string property named id; objects whose id cannot be
                        // read are skipped, so their local rows are then deleted.
                        string id = (string)obj.GetType().GetProperty("id").GetValue(obj);
						serverObjs[currentType].Add(id);
					}catch(Exception){}
                
                },

				NewTypeFoundCallback = (obj, name) => {
					Type type = PropertyToTypeDict[name];
					currentType = type;
					// A type name seen again replaces its earlier list.
					serverObjs[currentType] = new List<string>();
				},


			};

			parser.Parse();


			foreach (KeyValuePair<Type, List<string>> item in serverObjs)
        	{
				Type type = item.Key;
				List<string> ids = item.Value;

                // The table name is the last dot-separated part of the type name; for example,
                // Models.Photo gives Photo.
                var typeSplitted = new List<String>(type.ToString().Split('.'));
				var tableName = typeSplitted[typeSplitted.Count - 1];

				var sql = "SELECT * FROM " + tableName;

				// executeQuery is found by name and closed over the runtime type, so Query builds
				// rows of that type.
				var rows = (IEnumerable<Object>)typeof(Sync).GetMethod("executeQuery").MakeGenericMethod(type).Invoke(this, new object[] { sql, null });

				foreach(object row in rows){
					string id = (string)row.GetType().GetProperty("id").GetValue(row);
					// List.Contains scans the whole id list for each row.
					if (! ids.Contains(id))
					{
						conn.Delete(row);
					}
				}


			}

		}



        /// <summary>
        /// Returns syncFilesPath + name when name resolves inside the files folder, else null. For
        /// example, "a/b.png" gives ".../files/a/b.png", while "../x" or an absolute path outside
        /// the folder gives null. A null name yields the folder path itself.
        /// </summary>
        private string getLocalFilePath(string name)
        {
            // The trailing separator makes a sibling such as "files2" fail the prefix check.
            var basePath = Path.GetFullPath(syncFilesPath);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            var fullPath = Path.GetFullPath(Path.Combine(basePath, name ?? ""));
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
            {
                return null;
            }
            // The name is appended as given, not the normalized fullPath.
            return syncFilesPath + name;
        }

        /// <summary>
        /// Loads the stored row with obj's id from the table named after obj's type, or returns
        /// null if there is none; the cast requires that type to implement SyncableDownloadFile.
        /// </summary>
        private SyncableDownloadFile getSyncableFileFromObj(object obj){
            var typeSplitted = new List<String>(obj.GetType().ToString().Split('.'));
            string typeName = typeSplitted[typeSplitted.Count - 1];
            var sql = "SELECT * FROM " + typeName + " WHERE id = ?";
            // Convert.ToString lets non-string ids serve as the query parameter.
            string id = Convert.ToString(obj.GetType().GetProperty("id").GetValue(obj));

            var rows = new List<SyncableDownloadFile>(((IEnumerable<SyncableDownloadFile>)
                                                         typeof(Sync).GetMethod("executeQuery").MakeGenericMethod(obj.GetType()).Invoke(this, new object[] { sql, id })));

            return (rows.Count > 0) ? rows[0] : null;

        }


		/// <summary>
		/// Runs sql on the current database connection and binds id as the only parameter when it
		/// is given; it must stay public, because GetMethod by name finds public methods only.
		/// </summary>
		public static IEnumerable<T> executeQuery<T>(string sql, string id = null) where T: new()
        {

			IEnumerable<T> results;

            if (id != null)
			{
				results = Database.Current.GetConnection().Query<T>(sql, new object[] { id });
                
            }else{
				results = Database.Current.GetConnection().Query<T>(sql, new object[] { });
            }

			return results;
		}

		/// <summary>
		/// Downloads entries one after another; each entry gets an equal slice of the 0 to 1
		/// progress range, starting at slot currentAction.
		/// </summary>
		private async Task downloadFilesWithProgress(SyncAction syncAction, Dictionary<String, FileToDownload> downloads, int currentAction = 0)
		{
			int totalActions = downloads.Count;

			foreach (KeyValuePair<string, FileToDownload> item in downloads)
			{
				FileToDownload fileInfos = item.Value;
				string downloadFileUrl = fileInfos.DownloadUrl;
				string destinationFilePath = fileInfos.FilePath;
                
                await downloadWithProgress(syncAction, totalActions, currentAction, downloadFileUrl, destinationFilePath);
				currentAction++;
			}

		}

		private async Task downloadWithProgress(SyncAction syncAction, int totalActions, int currentAction, string downloadFileUrl,  string destinationFilePath)
		{
			var client = new HttpClientDownloadWithProgress(downloadFileUrl, destinationFilePath);

			// The file's own percentage is rescaled into this file's slot.
			client.ProgressChanged += (totalFileSize, totalBytesDownloaded, progressPercentage) =>
			{
                callSyncAction(syncAction, SyncOperation.DOWNLOAD_DATA, progressPercentage, totalActions, currentAction);
            };

            await client.StartDownload(Authenticator);

		}

		/// <summary>
		/// Maps a percentage within one action onto overall progress. Example: 4 actions, index 2,
		/// 50 percent gives 50 × 0.25 / 100 = 0.125, plus 0.25 × 2, for a total of 0.625. The
		/// result is capped at 1.
		/// </summary>
		private static void callSyncAction(SyncAction syncAction, SyncOperation operation, double progressPercentage, int totalActions, int currentAction){

			var currentActionPerc = progressPercentage * (1.0 / totalActions) / 100.0;

			currentActionPerc = currentActionPerc + (1.0 / totalActions * currentAction);
			if (currentActionPerc > 1)
			{
				currentActionPerc = 1;
			}

			syncAction(currentActionPerc, operation);
		}

		/// <summary>
		/// Unpacks only entries flagged IsTgz, in order; the counter advances for every entry, so
		/// the slots line up with the download pass.
		/// </summary>
		private static async Task extractFilesWithProgress(SyncAction syncAction, Dictionary<String, FileToDownload> downloads, int currentAction = 0)
		{
			int totalActions = downloads.Count;
            
			foreach (KeyValuePair<string, FileToDownload> item in downloads)
			{
				FileToDownload fileInfos = item.Value;
				string destinationFilePath = fileInfos.FilePath;

				if (fileInfos.IsTgz)
				{
					await extractWithProgress(syncAction, totalActions, currentAction, destinationFilePath);
				}
				currentAction++;
			}
		}

		private static async Task extractWithProgress(SyncAction syncAction, int totalActions, int currentAction, string destinationFilePath)
		{
			await extractArchive(destinationFilePath);

		}

		/// <summary>
		/// Flattens obj into post fields. An upload file first contributes its path under its field
		/// name. Each public property of type string, bool, DateTime, int or double then becomes a
		/// text field named after it; properties of other types are left out.
		/// </summary>
		public static List<PostField> FromObjToPostFieldList(object obj)
		{

			var fieldList = new List<PostField>();

			if (isSyncableUploadFile(obj))
			{

				var syncableUploadFile = (SyncableUploadFile)obj;
				string filePath = syncableUploadFile.GetFilePath();
				string fieldName = syncableUploadFile.GetFieldName();

				var postField = new PostField();
				postField.StringName = fieldName;
				postField.PathValue = filePath;

				fieldList.Add(postField);
			}

			PropertyInfo[] infos = obj.GetType().GetProperties();

            foreach (PropertyInfo info in infos)
            {
                if(info.PropertyType == typeof(System.String)){

					string val = (String)info.GetValue(obj);

					var postField = new PostField();
					postField.StringName = info.Name;
					postField.StringValue = val;

					fieldList.Add(postField);
                }

                if(info.PropertyType == typeof(System.Boolean))
                {

					string val = "";

					// Booleans are sent as "1" or "0".
					if ((bool)info.GetValue(obj))
					{
						val = "1";
					}else{
						val = "0";
					}

					var postField = new PostField();
					postField.StringName = info.Name;
					postField.StringValue = val;

					fieldList.Add(postField);

				}

				if (info.PropertyType == typeof(System.DateTime))
				{

					// DateTime and double values use the invariant culture, so the text does not
					// depend on device locale.
					string val = ((DateTime)info.GetValue(obj)).ToString(CultureInfo.InvariantCulture);

					var postField = new PostField();
					postField.StringName = info.Name;
					postField.StringValue = val;

					fieldList.Add(postField);

				}

				if (info.PropertyType == typeof(System.Int32))
				{

					string val = ((Int32)info.GetValue(obj)).ToString();

					var postField = new PostField();
					postField.StringName = info.Name;
					postField.StringValue = val;

					fieldList.Add(postField);

				}

				if (info.PropertyType == typeof(System.Double))
				{

					string val = ((Double)info.GetValue(obj)).ToString(CultureInfo.InvariantCulture);

					var postField = new PostField();
					postField.StringName = info.Name;
					postField.StringValue = val;

					fieldList.Add(postField);

				}

			}

			return fieldList;
		}

		/// <summary>
		/// Hands the request straight to SyncRest.PostJson and returns its result.
		/// </summary>
		public static async Task<Boolean> SendJsonObj(string baseUrl, string relativeUrl, Object objs)
		{
			return await SyncRest.PostJson(baseUrl, relativeUrl, objs);	
		}

        /// <summary>
        /// Wipes everything a sync created so the next Start runs a full sync; the names passed
        /// must match the instance's settings key and filenames, or other entries get cleared.
        /// </summary>
        public static void ResetAll(string CrossSettingsKey, string AllJsonFilename, string AllUpdatedJsonFilename, string AllDeletedJsonFilename){
			
            // An empty value is what Start treats as never synced.
            CrossSettings.Current.AddOrUpdateValue(CrossSettingsKey, "");


            Database.Current.ResetAll();

            // Removes the downloaded files and their extracted folders recursively.
            Directory.Delete(Helper.GetLocalPath("") + "/files/", true);

            var jsonPathAll = Helper.GetLocalPath(AllJsonFilename);
            var jsonPathUpdated = Helper.GetLocalPath(AllUpdatedJsonFilename);
            var jsonPathDeleted = Helper.GetLocalPath(AllDeletedJsonFilename);

            // File.Delete does not throw when the file is missing.
            File.Delete(jsonPathAll);
            File.Delete(jsonPathUpdated);
            File.Delete(jsonPathDeleted);

        }

	}
}
