/*
 * Polls and controls the Indexing Service catalog named by WISConnect.catalogName. getIndexStatus
 * loops until exiting is called, blocking its caller. About once a second it reads the catalog
 * state, turns it into the public status fields (button enablement, text, colour, counts) and
 * passes them to each registered handler. startIndex and stopIndex resume or start the catalog, or
 * pause it. They also set dontAllowStart or dontAllowStop so the matching button stays disabled
 * until a poll sees the state change and clears the flag. stopAllOtherCatalogs stops every catalog
 * except this one.
 */
using System;
using CIODMLib;
using System.Threading;
using System.Collections;
using System.Drawing;
using Microsoft.Win32;

namespace WISConnection
{
	/// <summary>
	/// Summary description for WISIndex.
	/// </summary>
	public class WISIndex
	{
		/// <summary>
		/// startAllowed and stopAllowed are sent to handlers as button enablement and are
		/// recomputed on each poll pass.
		/// </summary>
		public bool startAllowed = false;
		public bool stopAllowed = false;
		public string statusText = "";
		public string colorLabelText = "";
		public Color statusColor;
		public string detailedStatus;
		/// <summary>
		/// Set by stopIndex so stop stays disabled while the catalog still reports running; the
		/// poll clears it once the catalog is seen not running or is missing.
		/// </summary>
		public bool dontAllowStop = false;
		/// <summary>
		/// Set by startIndex so start stays disabled until the poll sees the catalog running or
		/// finds no catalog, which clears it.
		/// </summary>
		public bool dontAllowStart = false;
		/// <summary>
		/// The four counts are copied from the catalog on each pass and are zeroed when no catalog
		/// is found.
		/// </summary>
		public long totalDocumentCount;
		public long documentsToFilter;
		public long filteredCount;
		public long indexSize;
		/// <summary>
		/// Checked at the top of each pass, so after exiting is called the loop ends within about
		/// one sleep interval.
		/// </summary>
		private bool exitNow = false;

		/// <summary>
		/// Holds IndexStatusHandler delegates, which are called in the order they were added.
		/// </summary>
		private ArrayList statusHandlers;

		/// <summary>
		/// Bit values compared with StateInfo. The switch matches StateInfo exactly, so a mix such
		/// as 0x101 (shadow merge plus high I/O) falls to the default case.
		/// </summary>
		private const int CI_STATE_SHADOW_MERGE = 0x001;
		private const int CI_STATE_MASTER_MERGE = 0x002;
		private const int CI_STATE_CONTENT_SCAN_REQUIRED = 0x004;
		private const int CI_STATE_ANNEALING_MERGE = 0x008;
		private const int CI_STATE_SCANNING = 0x010;
		private const int CI_STATE_RECOVERING = 0x020;
		private const int CI_STATE_INDEX_MIGRATION_MERGE = 0x040;
		private const int CI_STATE_LOW_MEMORY = 0x080;
		private const int CI_STATE_HIGH_IO = 0x100;
		private const int CI_STATE_MASTER_MERGE_PAUSED = 0x0200;
		private const int CI_STATE_READ_ONLY = 0x0400;
		private const int CI_STATE_BATTERY_POWER = 0x0800;
		private const int CI_STATE_USER_ACTIVE = 0x1000;
		private const int CI_STATE_STARTING = 0x2000;
		private const int CI_STATE_READING_USNS = 0x4000;

        /// <summary>
        /// Gets a snapshot of the status fields and runs on the thread that called getIndexStatus.
        /// </summary>
        public delegate void IndexStatusHandler(bool startEnabled, bool stopEnabled, string statusText, System.Drawing.Color statusColor, string statusColorLabel, string detailedStat, long totalDocs, long toFilter, long filtered, long indSize);

        public WISIndex()
        {
            statusHandlers = new ArrayList();
        }

		public void exiting()
		{
			exitNow = true;
		}

		public void getIndexStatus()
		{
			while (true)
			{
				try
				{
					if (exitNow == true)
					{
						break;
					}
					
				
					try
					{
						// A new admin object is made on every pass. If the service is not running
						// or the lookup throws, catAdm stays null and the pass reports that
						// indexing cannot be found.
						AdminIndexServer indexServer = new AdminIndexServerClass();
						ICatAdm catAdm = null;

						if(indexServer.IsRunning())
						{
							try
							{
								catAdm = indexServer.GetCatalogByName(WISConnect.catalogName) as ICatAdm;

							}
							catch(Exception exc)
							{
							}
						}

						try
						{
							if (catAdm != null)
							{
								if(catAdm.IsCatalogRunning())
								{
									// While the catalog runs, start is never offered and stop is
									// offered unless a pause request is still pending.
									dontAllowStart = false;
									startAllowed = false;
									stopAllowed = (!dontAllowStop);

									int percDone;
									if (catAdm.TotalDocumentCount != 0)
									{
										// Example: with 200 documents in total and 50 still to
										// filter, (150 / 200) * 100 gives 75. The int cast
										// truncates, and a zero total is handled separately to
										// avoid dividing by zero.
										percDone = ((int) (((catAdm.TotalDocumentCount - catAdm.DocumentsToFilter) / (double) catAdm.TotalDocumentCount) * 100));
									}
									else
									{
										percDone = 0;
									}
									// If DocumentsToFilter exceeds the total, the result would be
									// negative, so it is clamped to 0.
									if (percDone < 0)
									{
										percDone = 0;
									}

									// IsUpToDate overrides whatever StateInfo reports.
									if (catAdm.IsUpToDate)
									{
										statusText = "100%, index up to date.";
										detailedStatus = statusText;
										statusColor = System.Drawing.Color.ForestGreen;
										colorLabelText = "";
									}
									else
									{
										statusColor = System.Drawing.Color.Orange;
										colorLabelText = "..";
										switch (catAdm.StateInfo)
										{
											case (WISIndex.CI_STATE_SHADOW_MERGE):
												
												statusText = percDone + "%, merging index...";
												detailedStatus = percDone + "%, performing shadow merge...";

												break;
											
											case (WISIndex.CI_STATE_ANNEALING_MERGE):
												
												statusText = percDone + "%, merging index...";
												detailedStatus = percDone + "%, annealing merge...";

												break;
											
											case (WISIndex.CI_STATE_MASTER_MERGE):

												statusText = percDone + "%, merging index...";
												detailedStatus = percDone + "%, performing master merge...";

												break;
												
											case (WISIndex.CI_STATE_MASTER_MERGE_PAUSED):

												statusText = percDone + "%, merging index...";
												detailedStatus = percDone + "%, merge paused.";
												
												break;
											
											case (WISIndex.CI_STATE_RECOVERING):
												statusText = percDone + "%, merging index...";
												detailedStatus = percDone + "%, recovering...";
											
												break;

											case (CI_STATE_INDEX_MIGRATION_MERGE):

												statusText = percDone + "%, merging index...";
												detailedStatus = percDone + "%, performing migration merge";

												break;

											case (WISIndex.CI_STATE_CONTENT_SCAN_REQUIRED):
												statusText = percDone + "%, update required.";
												detailedStatus = percDone + "%, content scan required.";
												break;
											
											case (WISIndex.CI_STATE_SCANNING):
												statusText = percDone + "%, update in progress...";
												detailedStatus = percDone + "%, scanning.";

												break;

											// The catalog is still being built, so no percentage
											// is shown.
											case (WISIndex.CI_STATE_STARTING):
												statusText = "Creating index (takes several minutes)";
												detailedStatus = statusText;
												break;
											case (WISIndex.CI_STATE_LOW_MEMORY):
												detailedStatus = percDone + "%, halted due to low memory.";
												statusText = percDone + "%, update halted - low memory.";
												break;
											case (WISIndex.CI_STATE_USER_ACTIVE):
												detailedStatus = percDone + "%, halted due to user activity.";
												statusText = percDone + "%, update halted - user active.";
												break;
											case (WISIndex.CI_STATE_HIGH_IO):
												detailedStatus = percDone + "%, halted due to high i/o.";
												statusText = percDone + "%, update halted - high i/o.";
												break;
											case (WISIndex.CI_STATE_BATTERY_POWER):
												detailedStatus = percDone + "%, halted due to low battery power.";
												statusText = percDone + "%, update halted - low battery.";
												break;
											case (WISIndex.CI_STATE_READ_ONLY):
												detailedStatus = percDone + "%, halted because catalog read-only.";
												statusText = percDone + "%, update halted.";
												break;
											case (WISIndex.CI_STATE_READING_USNS):
												statusText = percDone + "%, update halted.";
												detailedStatus = percDone + "%, halted because reading USNS.";
												break;
											default:
												// The percentage is only shown when it is positive,
												// so 0% reads as plain "Index updating...".
												if (percDone > 0)
												{
													statusText = percDone + "%, index updating...";
													detailedStatus = percDone + "%, index updating...";
												}
												else
												{
													statusText = "Index updating...";
													detailedStatus = statusText;
												}
												break;
										}
										
									}
								}
								else
								{
									// Paused and stopped differ only in the detail text. Both
									// clear dontAllowStop and offer start unless a start request
									// is still pending.
									if (catAdm.IsCatalogPaused())
									{
										dontAllowStop = false;
										startAllowed = (!dontAllowStart);
										stopAllowed = false;
										statusColor = System.Drawing.Color.Red;
										colorLabelText = "!";
										statusText = "Indexing off!";
										detailedStatus = "Index Catalog Paused! Indexing off.";
									}
									else
									{
										dontAllowStop = false;
										startAllowed = (!dontAllowStart);
										stopAllowed = false;
										statusColor = System.Drawing.Color.Red;
										colorLabelText = "!";
										statusText = "Indexing off!";
										detailedStatus = "Index catalog stopped! Indexing off.";
									}

									
								}

								// The counts are copied whether the catalog is running or not.
								totalDocumentCount = catAdm.TotalDocumentCount;
								filteredCount = catAdm.FilteredDocumentCount;
								documentsToFilter = catAdm.DocumentsToFilter;
								indexSize = catAdm.IndexSize;
							}
							else
							{
								// No catalog: both pending flags are reset so that no button stays
								// locked, and all counts are zeroed.
								dontAllowStop = false;
								dontAllowStart = false;
								startAllowed = false;
								stopAllowed = false;
								totalDocumentCount = 0;
								documentsToFilter = 0;
								filteredCount = 0;
								indexSize = 0;
								statusColor = System.Drawing.Color.Red;
								colorLabelText = "!";
								statusText = "Indexing off!";
								detailedStatus = "Cannot find indexing! Indexing off.";
							}

						}
						catch (Exception exc)
						{
						}
					}
					catch (Exception exc)
					{
					}

					try
					{
						// If reading the catalog threw earlier in this pass, handlers get whatever
						// fields were set before the throw, which may include values from the
						// previous pass.
						foreach (WISIndex.IndexStatusHandler hand in statusHandlers)
						{
							hand(startAllowed, stopAllowed, statusText, statusColor, colorLabelText, detailedStatus,
								totalDocumentCount, documentsToFilter, filteredCount, indexSize);
						}
					}
					catch (Exception exc)
					{
					}

					// Sets the one-second poll interval and the worst-case delay before exiting
					// takes effect.
					Thread.Sleep(1000);
				}
				catch (Exception exc)
				{
				}

			}
		}

		public void addStatusHandler(WISIndex.IndexStatusHandler hand)
		{
			statusHandlers.Add (hand);
		}
		
		public void removeStatusHandler(WISIndex.IndexStatusHandler hand)
		{
			// ArrayList.Remove drops only the first matching delegate, so a handler added twice
			// must be removed twice.
			statusHandlers.Remove(hand);
		}

		public void startIndex()
		{
			// The flags are set before the service is contacted, so the next poll keeps start
			// disabled until the catalog reports running.
			dontAllowStart = true;
			startAllowed = false;
			
			AdminIndexServer indexServer = new AdminIndexServerClass();
			ICatAdm catAdm = null;

			if(indexServer.IsRunning())
			{
				try
				{
					catAdm = indexServer.GetCatalogByName(WISConnect.catalogName) as ICatAdm;
				}
				catch(Exception exc)
				{
				}
			}

			if (catAdm != null)
			{
				// A paused catalog is continued and a stopped one is started; in any other state
				// nothing is sent.
				if(catAdm.IsCatalogPaused())
				{
					catAdm.ContinueCatalog();
				}
				else if (catAdm.IsCatalogStopped())
				{
					catAdm.StartCatalog();
				}
			}
		}

		public void stopIndex()
		{
			dontAllowStop = true;
			stopAllowed = false;
			
			AdminIndexServer indexServer = new AdminIndexServerClass();
			ICatAdm catAdm = null;

			if(indexServer.IsRunning())
			{
				try
				{
					catAdm = indexServer.GetCatalogByName(WISConnect.catalogName) as ICatAdm;
				}
				catch(Exception exc)
				{
				}
			}

			if (catAdm != null)
			{
				if(catAdm.IsCatalogRunning())
				{
					// Stop pauses rather than stops, so the poll then shows the paused status and
					// start resumes it through ContinueCatalog.
					catAdm.PauseCatalog();
				}
			}
		}

		/// <summary>
		/// Stops all the catalogs except the one specified by WISConnect.catalogName.
		/// </summary>
		public static void stopAllOtherCatalogs()
		{
			AdminIndexServer catAdmin = new CIODMLib.AdminIndexServerClass();
			
			try
			{
				if (catAdmin != null)
				{
					bool isMore;
					// FindFirstCatalog and FindNextCatalog move a cursor, and GetCatalog returns
					// the catalog at that cursor. The loop ends when the cursor returns false, or
					// on any exception, which stops the walk without notice.
					isMore = catAdmin.FindFirstCatalog();
					
					while(isMore == true)
					{	
						CatAdm catAdm = (CIODMLib.CatAdm)catAdmin.GetCatalog();
					
						// String.Equals is ordinal and case-sensitive, so a catalog whose name
						// differs only in case is stopped too.
						if (catAdm.CatalogName.Equals(WISConnect.catalogName))
						{
						}
						else
						{
							// Only running or paused catalogs are sent StopCatalog; catalogs that
							// are already stopped are left alone.
							if(catAdm.IsCatalogRunning() || catAdm.IsCatalogPaused())
							{
								catAdm.StopCatalog();
							}
						}
						isMore = catAdmin.FindNextCatalog();
					}
				}
			}
			catch(Exception exc)
			{
			}
		}
	}
}
