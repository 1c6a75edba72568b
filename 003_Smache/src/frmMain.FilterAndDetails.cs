/*
 * Filters the cache list view and handles the buttons of the cache details pane. pbFilter_MouseUp
 * takes its source list from CacheLoader (the non-ignored list when ShowUnavailable is 1,
 * otherwise every loaded cache) and branches on the text of cmbField. Most branches call
 * StandardClear and then ListCache once per cache with a match flag. Some branches fill lvCaches
 * directly and set the shared UnavailIgnoreFilter or VisitFilter flags, which ResetLastVisit
 * clears again. SetFilters chooses which filter inputs are visible. The details toggle buttons
 * keep their on/off state in the image they show, and the *On methods read that image back before
 * Display redraws the details.
 */
namespace Smache
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using OpenNETCF.Win32;
	using OpenNETCF.IO;
	using SDF = SDS;
	using Visits = SDS.Visits;

	public partial class frmMain	: System.Windows.Forms.Form
	{
		#region Filter Events

		/// <summary>
		/// Applies the field, operator and value chosen in the filter controls to lvCaches. A null
		/// sender means the call came from code rather than a tap, so an incomplete filter clears
		/// the list instead of warning. Every return inside the second try still runs its finally
		/// block, which fixes the count label, re-enables the button and ends the list update.
		/// </summary>
		public void pbFilter_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbFilter.Image = MapController.Imgs.Filter.Reg;
			ArrayList List = null;
			string Input;

			try
			{
				// With ShowUnavailable set to 1 the list comes from NonIgnoredList; otherwise it
				// is a copy of CacheLoader.Loaded.Values. A null or empty list returns here,
				// before BeginUpdate is called.
				List = (MapController.Setts.ShowUnavailable == 1) ? MapController.CacheLoader.NonIgnoredList() :
					new ArrayList(MapController.CacheLoader.Loaded.Values);
				if(List == null) return;
				if(List.Count == 0) return;
			}
			catch(Exception err)
			{
				MapController.ShowError(err, "Error getting cache list.");
			}

			try
			{
				lvCaches.BeginUpdate();

				// For a call from code, an empty field, a visible combo with no selection, or an
				// empty text box all count as "no filter" and clear it.
				if(sender == null)
				{
					if(cmbField.Text == "" ||
					   (cmbFilter.Visible && cmbFilter.SelectedItem == null) ||
					   (!cmbFilter.Visible && txtFilter.Text == ""))
					{
						pbClearFilter_MouseUp(null, null);
						return;
					}
				}
				else
				{
					if(cmbFilter.Visible && cmbFilter.SelectedItem == null)
					{
						MessageBox.Show("Please specify a search value.", "Smache",
							MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						return;
					}
				}

				// The two Recent branches need an exact match with the selected ID or name, so
				// letter case matters here.
				if(cmbField.Text == "Recent IDs")
				{
					StandardClear();
					foreach(SDF.CacheX C in List)
					{
						ListCache(C, cmbFilter.SelectedItem.ToString() == C.Cache.CacheID);
					}
				}
				else if(cmbField.Text == "Recent Names")
				{
					StandardClear();
					foreach(SDF.CacheX C in List)
					{
						ListCache(C, cmbFilter.SelectedItem.ToString() == C.Cache.Name);
					}
				}
				else if(cmbField.Text == "Cache ID")
				{
					// The Cache ID, Owner and Name branches do a case-insensitive substring match.
					// An empty text box matches every cache, because IndexOf of an empty string
					// returns 0.
					StandardClear();
					foreach(SDF.CacheX C in List)
					{
						Input = C.Cache.CacheID.ToLower();
						ListCache(C, Input.IndexOf(txtFilter.Text.ToLower()) >= 0);
					}
				}
				else if(cmbField.Text == "Owner")
				{
					StandardClear();
					foreach(SDF.CacheX C in List)
					{
						Input = C.Owner.ToLower();
						ListCache(C, Input.IndexOf(txtFilter.Text.ToLower()) >= 0);
					}
				}
				else if(cmbField.Text == "Name")
				{
					StandardClear();
					foreach(SDF.CacheX C in List)
					{
						Input = C.Cache.Name.ToLower();
						ListCache(C, Input.IndexOf(txtFilter.Text.ToLower()) >= 0);
					}
				}
				else if(cmbField.Text == "Available")
				{
					StandardClear();
					// With ShowUnavailable at 1 the source list is filtered on each cache's
					// Available flag. Otherwise the list is not passed through ListCache.
					// "Available" adds every entry of List as it is, and any other choice lists
					// the CacheLoader.Unavailable collection and sets UnavailIgnoreFilter.
					if(MapController.Setts.ShowUnavailable == 1)
					{
						foreach(SDF.CacheX C in List)
						{
							// The comparison of two bools works both ways. With "Available"
							// selected it lists caches whose Available is true; with any other
							// value it lists those whose Available is false.
							ListCache(C, (cmbFilter.SelectedItem.ToString() == "Available") ==
								C.Cache.Available);
						}
					}
					else
					{
						lvCaches.Items.Clear();

						if(cmbFilter.SelectedItem.ToString() == "Available")
						{
							foreach(SDF.CacheX C in List)
							{
								lvCaches.Items.Add(C.Cache.LVI);
							}
						}
						else
						{
							foreach(SDF.CacheX C in MapController.CacheLoader.Unavailable.Values)
							{
								lvCaches.Items.Add(C.Cache.LVI);
							}

							UnavailIgnoreFilter = true;
						}
					}
				}
				else if(cmbField.Text == "Type")
				{
					StandardClear();
					foreach(SDF.CacheX C in List)
					{
						ListCache(C, cmbFilter.SelectedItem.ToString() == C.Cache.Type);
					}
				}
				else if(cmbField.Text == "Size")
				{
					StandardClear();

					// Maps the selected size name to a byte for comparison with SizeByte: Micro 1,
					// Small 2, Regular 3, Large 4, and 0 for any other name.
					byte Filter;

					switch(cmbFilter.SelectedItem.ToString())
					{
						case "Micro":
							Filter = 1;
							break;
						case "Small":
							Filter = 2;
							break;
						case "Regular":
							Filter = 3;
							break;
						case "Large":
							Filter = 4;
							break;
						default:
							Filter = 0;
							break;
					}

					string Op = cmbOperator.SelectedItem.ToString();

					foreach(SDF.CacheX C in List)
					{
						// The operator text is matched by the characters it contains, one test for
						// each of the three outcomes. With Op "<=" and Filter 3, a SizeByte of 3
						// hits "=" and is listed, 2 hits "<" and is listed, and 4 needs ">" and is
						// left out.
						ListCache(C, (C.Cache.SizeByte == Filter) ? Op.IndexOf("=") >= 0 :
							((C.Cache.SizeByte < Filter) ? Op.IndexOf("<") >= 0 :
							Op.IndexOf(">") >= 0));
					}
				}
				else if(cmbField.Text == "Difficulty")
				{
					StandardClear();

					string Op = cmbOperator.SelectedItem.ToString();
					// Double.Parse on the selected item throws on a value that is not a number,
					// and the catch below reports that. Terrain uses the same three-way test.
					double Filter = Double.Parse(cmbFilter.SelectedItem.ToString());

					foreach(SDF.CacheX C in List)
					{
						ListCache(C, (C.Cache.Difficulty == Filter) ? Op.IndexOf("=") >= 0 :
							((C.Cache.Difficulty < Filter) ? Op.IndexOf("<") >= 0 :
							Op.IndexOf(">") >= 0));
					}
				}
				else if(cmbField.Text == "Terrain")
				{
					StandardClear();

					string Op = cmbOperator.SelectedItem.ToString();
					double Filter = Double.Parse(cmbFilter.SelectedItem.ToString());

					foreach(SDF.CacheX C in List)
					{
						ListCache(C, (C.Cache.Terrain == Filter) ? Op.IndexOf("=") >= 0 :
							((C.Cache.Terrain < Filter) ? Op.IndexOf("<") >= 0 :
							Op.IndexOf(">") >= 0));
					}
				}
				else if(cmbField.Text == "Visit Type")
				{
					// The filter button stays disabled while this branch runs. The branch skips
					// StandardClear: it empties the list itself, resets UnavailIgnoreFilter and
					// unchecks every cache it leaves out.
					EnableButton(pbFilter, MapController.Imgs.Filter, false);
					lvCaches.Items.Clear();
					UnavailIgnoreFilter = false;

					switch(cmbFilter.SelectedItem.ToString())
					{
						case "Visited":
							// ResetLastVisit runs first so every row shows the cache's overall
							// latest visit again before the caches with any visit at all are
							// listed.
							ResetLastVisit();
							foreach(SDF.CacheX C in List)
							{
								if(C.Cache.LastVisit().Type != Visits.VisitTypes.None)
								{
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else
								{
									C.Cache.LVI.Checked = false;
								}
							}
							break;
						case "Attended":
							foreach(SDF.CacheX C in List)
							{
								// The overall last visit type is read before LastVisit is asked
								// for a specific type. If a visit of the wanted type exists and
								// the overall last visit was already of that type, the row is
								// rebuilt through UpdateLVI with that type and the current column,
								// day, home and unit settings. VisitFilter records that rows may
								// now show a type-specific visit.
								Visits.VisitTypes PreviousType = C.Cache.LastVisit().Type;
								if(C.Cache.LastVisit(Visits.VisitTypes.Attended).Type == Visits.VisitTypes.Attended)
								{
									if(PreviousType == Visits.VisitTypes.Attended)
									{
										C.Cache.UpdateLVI(Visits.VisitTypes.Attended, MapController.Setts.CacheColumns,
											MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
									}
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else
								{
									C.Cache.LVI.Checked = false;
								}
							}
							VisitFilter = true;
							break;
						case "Did Not Find":
							foreach(SDF.CacheX C in List)
							{
								Visits.VisitTypes PreviousType = C.Cache.LastVisit().Type;
								if(C.Cache.LastVisit(Visits.VisitTypes.DidNotFind).Type == Visits.VisitTypes.DidNotFind)
								{
									if(PreviousType == Visits.VisitTypes.DidNotFind)
									{
										C.Cache.UpdateLVI(Visits.VisitTypes.DidNotFind, MapController.Setts.CacheColumns,
											MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
									}
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else
								{
									C.Cache.LVI.Checked = false;
								}
							}
							VisitFilter = true;
							break;
						case "Write Note":
							foreach(SDF.CacheX C in List)
							{
								Visits.VisitTypes PreviousType = C.Cache.LastVisit().Type;
								if(C.Cache.LastVisit(Visits.VisitTypes.WriteNote).Type == Visits.VisitTypes.WriteNote)
								{
									if(PreviousType == Visits.VisitTypes.WriteNote)
									{
										C.Cache.UpdateLVI(Visits.VisitTypes.WriteNote, MapController.Setts.CacheColumns,
											MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
									}
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else
								{
									C.Cache.LVI.Checked = false;
								}
							}
							VisitFilter = true;
							break;
						case "First to Find":
							foreach(SDF.CacheX C in List)
							{
								Visits.VisitTypes PreviousType = C.Cache.LastVisit().Type;
								if(C.Cache.LastVisit(Visits.VisitTypes.FirstToFind).Type == Visits.VisitTypes.FirstToFind)
								{
									if(PreviousType == Visits.VisitTypes.FirstToFind)
									{
										C.Cache.UpdateLVI(Visits.VisitTypes.FirstToFind, MapController.Setts.CacheColumns,
											MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
									}
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else
								{
									C.Cache.LVI.Checked = false;
								}
							}
							VisitFilter = true;
							break;
						// Found is tested before FirstToFind, so a cache with both kinds of visit
						// is listed through its Found visit. A cache with neither is unchecked.
						case "Found (w/FTF)":
							foreach(SDF.CacheX C in List)
							{
								Visits.VisitTypes PreviousType = C.Cache.LastVisit().Type;
								if(C.Cache.LastVisit(Visits.VisitTypes.Found).Type == Visits.VisitTypes.Found)
								{
									if(PreviousType == Visits.VisitTypes.Found)
									{
										C.Cache.UpdateLVI(Visits.VisitTypes.Found, MapController.Setts.CacheColumns,
											MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
									}
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else if(C.Cache.LastVisit(Visits.VisitTypes.FirstToFind).Type == Visits.VisitTypes.FirstToFind)
								{
									if(PreviousType == Visits.VisitTypes.FirstToFind)
									{
										C.Cache.UpdateLVI(Visits.VisitTypes.FirstToFind, MapController.Setts.CacheColumns,
											MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
									}
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else
								{
									C.Cache.LVI.Checked = false;
								}
							}
							VisitFilter = true;
							break;
						case "Unknown":
							foreach(SDF.CacheX C in List)
							{
								Visits.VisitTypes PreviousType = C.Cache.LastVisit().Type;
								if(C.Cache.LastVisit(Visits.VisitTypes.Unknown).Type == Visits.VisitTypes.Unknown)
								{
									if(PreviousType == Visits.VisitTypes.Unknown)
									{
										C.Cache.UpdateLVI(Visits.VisitTypes.Unknown, MapController.Setts.CacheColumns,
											MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
									}
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else
								{
									C.Cache.LVI.Checked = false;
								}
							}
							VisitFilter = true;
							break;
						default:
							// Any other selection lists only the caches whose last visit type is
							// None.
							ResetLastVisit();
							foreach(SDF.CacheX C in List)
							{
								if(C.Cache.LastVisit().Type == Visits.VisitTypes.None)
								{
									lvCaches.Items.Add(C.Cache.LVI);
								}
								else
								{
									C.Cache.LVI.Checked = false;
								}
							}
							break;
					}
				}
				else if(cmbField.Text == "Special")
				{
					StandardClear();

					switch(cmbFilter.SelectedItem.ToString())
					{
						case "Bookmarked":
							foreach(SDF.CacheX C in List)
							{
								// Bookmarks are looked up by C.ID, while other branches compare
								// against Cache.CacheID.
								ListCache(C, MapController.sBookmarks.Contains(C.ID));
							}
							break;
						case "Ignored Caches":
							// List is replaced with the ignored caches, so the count label in
							// finally shows the ignored total as its denominator, for example
							// "5/5".
							lvCaches.Items.Clear();
							List = new ArrayList(MapController.CacheLoader.Ignored.Values);
							foreach(SDF.CacheX C in List)
							{
								lvCaches.Items.Add(C.Cache.LVI);
							}
							UnavailIgnoreFilter = true;
							break;
						case "My Caches":
							foreach(SDF.CacheX C in List)
							{
								// Owner and UserName are both lowercased, so the match ignores
								// letter case but must otherwise be exact.
								ListCache(C, (C.Owner.ToLower() == MapController.Setts.UserName.ToLower()));
							}
							break;
						case "New Caches":
							foreach(SDF.CacheX C in List)
							{
								// A cache counts as new when it was placed no more than DaysNew
								// days ago, fractional days included. With DaysNew 7, a cache
								// placed 3.5 days ago is listed and one placed 7.2 days ago is
								// not.
								ListCache(C, (DateTime.Now.Subtract(C.Cache.Placed).TotalDays <=
									MapController.Setts.DaysNew));
							}
							break;
					}
				}

				#region Date Filter
				else if(cmbField.Text == "Visit Date")
				{
					// The date is checked before StandardClear, so an invalid value leaves the
					// current list as it is.
					if(!STool.stool.IsDate(txtFilter.Text))
					{
						MessageBox.Show("You must give a valid date filter value.", "Smache",
							MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						return;
					}

					StandardClear();

					string Op = cmbOperator.SelectedItem.ToString();
					DateTime Filter = DateTime.Parse(txtFilter.Text);

					foreach(SDF.CacheX C in List)
					{
						DateTime Date = C.Cache.LastVisit().VisitDate;

						// Equality is tested first. A cache with no visit has a VisitDate of
						// DateTime.MinValue and is excluded from both "<" and ">". So with Op "<"
						// a never-visited cache is not listed, even though MinValue is earlier
						// than any date entered.
						ListCache(C, (Date == Filter) ? Op.IndexOf("=") >= 0 :
							((Date != DateTime.MinValue) && ((Date < Filter) ? Op.IndexOf("<") >= 0 :
							Op.IndexOf(">") >= 0)));
					}
				}
				#endregion

				#region Distance Filter
				else if(cmbField.Text == "Distance")
				{
					if(!STool.stool.IsNumeric(txtFilter.Text))
					{
						MessageBox.Show("You must give a numeric distance filter value.", "Smache",
							MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						return;
					}

					StandardClear();

					string Op = cmbOperator.SelectedItem.ToString();
					// The typed value is turned into meters. In metric mode it is read as
					// kilometers, so 2.5 becomes 2500; otherwise it is read as miles and converted
					// by MilesToMeters. Each cache's distance from Home is then compared with that
					// value using the same three-way test.
					double Filter = (MapController.Setts.MetricMapUnits == 1) ?
						Double.Parse(txtFilter.Text) * 1000 :
						STool.stool.MilesToMeters(Double.Parse(txtFilter.Text));

					foreach(SDF.CacheX C in List)
					{
						ListCache(C, (C.Cache.Distance(MapController.Setts.Home) == Filter) ? Op.IndexOf("=") >= 0 :
							((C.Cache.Distance(MapController.Setts.Home) < Filter) ? Op.IndexOf("<") >= 0 :
							Op.IndexOf(">") >= 0));
					}
				}
				#endregion

				#region Bugs Filter
				else if(cmbField.Text == "Travelbugs")
				{
					StandardClear();

					foreach(SDF.CacheX C in List)
					{
						// "None" lists the caches without travel bugs, and any other value lists
						// the caches that have them.
						ListCache(C, (cmbFilter.SelectedItem.ToString() == "None") == !C.Cache.HasBugs);
					}
				}
				#endregion

				#region Stale Filter
				else if(cmbField.Text == "Stale")
				{
					StandardClear();

					foreach(SDF.CacheX C in List)
					{
						// Staleness is decided by CacheX.IsStale with the DaysStale setting.
						// "Stale" lists the stale caches and any other value lists the rest.
						ListCache(C, (cmbFilter.SelectedItem.ToString() == "Stale") ==
							C.IsStale(MapController.Setts.DaysStale));
					}
				}
				#endregion
				else
				{
					// A field name that no branch knows clears the filter.
					pbClearFilter_MouseUp(null, null);
				}

			}
			catch(Exception err)
			{
				MapController.ShowError(err, "Error filtering caches.");
			}
			finally
			{
				// The label shows shown versus source count, such as "12/40", or "n/0" when no
				// source list was obtained.
				lblCacheCount.Text = lvCaches.Items.Count + "/" +
					((List != null) ? List.Count.ToString() : "0");
				EnableButton(pbFilter, MapController.Imgs.Filter, true);
				lvCaches.EndUpdate();
			}
		}

		/// <summary>
		/// Rebuilds the list row of every cache in FullList that has more than one abbreviated
		/// visit, using the UpdateLVI overload without a visit type. It then clears VisitFilter,
		/// which undoes the type-specific rows left by the Visit Type filters.
		/// </summary>
		private void ResetLastVisit()
		{
			ArrayList List = MapController.CacheLoader.FullList();
			if(List == null) return;

			foreach(SDF.CacheX C in List)
			{
				if(C.Cache.AbrevVisits.Count > 1)
				{
					C.Cache.UpdateLVI(MapController.Setts.CacheColumns, MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home,
						(MapController.Setts.MetricMapUnits == 1));
				}
			}
			VisitFilter = false;
		}

		/// <summary>
		/// Lays out the filter inputs for a filter type. TextNormal hides both combos and stretches
		/// the text box from the operator combo's left edge to 8 pixels short of the screen's
		/// working width. TextDistance shows the operator combo and puts the text box in the filter
		/// combo's slot. ComboNormal shows both combos and hides the text box. Items is used only
		/// by ComboNormal, Operators and DefaultOp are ignored by TextNormal, and any other
		/// FilterTypes value changes nothing.
		/// </summary>
		private void SetFilters(FilterTypes Type, string[] Operators, string DefaultOp,
			string[] Items)
		{
			try
			{
				switch(Type)
				{
					case FilterTypes.TextNormal:
						cmbOperator.Visible = false;
						cmbFilter.Visible = false;
						txtFilter.Visible = true;
						txtFilter.Left = cmbOperator.Left;
						txtFilter.Width = Screen.PrimaryScreen.WorkingArea.Width - 8 - txtFilter.Left;
						break;
					case FilterTypes.TextDistance:
						cmbOperator.Visible = true;
						cmbFilter.Visible = false;
						txtFilter.Visible = true;
						txtFilter.Left = cmbFilter.Left;
						txtFilter.Width = cmbFilter.Width;

						cmbOperator.Items.Clear();
						foreach(string Operator in Operators)
						{
							cmbOperator.Items.Add(Operator);
						}
						cmbOperator.SelectedItem = DefaultOp;
						break;
					case FilterTypes.ComboNormal:
						cmbOperator.Visible = true;
						cmbFilter.Visible = true;
						txtFilter.Visible = false;

						cmbOperator.Items.Clear();
						foreach(string Operator in Operators)
						{
							cmbOperator.Items.Add(Operator);
						}
						cmbOperator.SelectedItem = DefaultOp;

						cmbFilter.Items.Clear();
						foreach(string Filter in Items)
						{
							cmbFilter.Items.Add(Filter);
						}
						break;
				}
			}
			catch(Exception err)
			{
				MapController.ShowError(err, "Error setting filter options.");
			}
		}
		#endregion

		#region Details Events

		/// <summary>
		/// Each details button shows its inverted image on mouse down and its regular image on
		/// mouse up, before the up handler does its action.
		/// </summary>
		public void pbHint_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbHint.Image = MapController.Imgs.Hint.Inv;
		}

		public void pbHint_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbHint.Image = MapController.Imgs.Hint.Reg;
			// Shows the hint text of the cache held in MapController.CurCache.
			MessageBox.Show(MapController.CurCache.Cache.Detail.Hint, "Smache", MessageBoxButtons.OK,
				MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
		}

		public void pbEditVisits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbEditVisits.Image = MapController.Imgs.EditVisits.Inv;
		}

		public void pbEditVisits_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbEditVisits.Image = MapController.Imgs.EditVisits.Reg;
			// Opens the visit editor as a modal dialog. Afterwards the ShowVisits button is
			// enabled, keeping its current toggle state, only if the cache now has at least one
			// visit. The details are then redrawn.
			frmVisit tvis = new frmVisit();
			tvis.SetDialog(this);
			tvis.ShowDialog();

			if(MapController.CurCache.Cache.Detail.VisitCount > 0)
			{
				EnableButton(pbShowVisits, MapController.Imgs.ShowVisits, true, VisitsOn());
			}
			else
			{
				EnableButton(pbShowVisits, MapController.Imgs.ShowVisits, false, false);
			}
			Display(MapController.CurCache.Cache, LogsOn(), BugsOn(), VisitsOn(), WaypointsOn(), null);
		}

		public void pbOpenWebPage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbOpenWebPage.Image = MapController.Imgs.OpenWebPage.Inv;
		}

		public void pbOpenWebPage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbOpenWebPage.Image = MapController.Imgs.OpenWebPage.Reg;

			try
			{
				// Reads the default http handler's command line from HKEY_CLASSES_ROOT and puts
				// the cache link in place of "%1". Spaces and double quotes in the link are
				// escaped first so the link stays one token when the command is split on spaces.
				// The first token becomes the program and the others are joined back up as its
				// arguments; for example "prog -x %1" runs "prog" with "-x" plus the link.
				RegistryKey rk = Registry.ClassesRoot.OpenSubKey("http\\Shell\\Open\\Command");
				if(rk == null)
				{
					throw new Exception("Could not get browser information.");
				}
				string browser = rk.GetValue("").ToString();
				rk.Close();

				string Link = MapController.CurCache.Cache.Detail.Link;
				if(Link != null)
				{
					Link = Link.Replace(" ", "%20").Replace("\"", "%22");
				}
				browser = browser.Replace("%1", Link);

				string[] cmd = browser.Split(' ');
				string Program = cmd[0];
				string Arguments = (cmd.Length > 1) ? String.Join(" ", cmd, 1, cmd.Length - 1) : "";

				OpenNETCF.Diagnostics.Process.Start(Program, Arguments);
			}
			catch(Exception err)
			{
				MapController.ShowError(err, "Error opening cache web page.");
			}
		}

		/// <summary>
		/// Copies the selected text of the header box if that box has focus, otherwise the selected
		/// text of the detail box. Nothing is copied when there is no selection.
		/// </summary>
		private void mnuDetailCopy_Click(object sender, System.EventArgs e)
		{
			if(txtDetailHeader.Focused)
			{
				if(txtDetailHeader.SelectionLength > 0)
				{
					OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(txtDetailHeader.SelectedText);
				}
			}
			else
			{
				if(txtDetail.SelectionLength > 0)
				{
					OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(txtDetail.SelectedText);
				}
			}
		}

		public void pbAddToMapDet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbAddToMapDet.Image = MapController.Imgs.AddToMap.Inv;
		}

		public void pbAddToMapDet_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbAddToMapDet.Image = MapController.Imgs.AddToMap.Reg;

			try
			{
				// Adds the current cache to the map, then each of its cache waypoints if its
				// CacheID is in sCacheWaypoints. The distance combo and navigation are refreshed
				// afterwards so they include the new points.
				MapController.AddToMap(MapController.CurCache);

				if(MapController.sCacheWaypoints.Contains(MapController.CurCache.Cache.CacheID))
				{
					foreach(SDF.CacheWaypointX WP in MapController.CurCache.Cache.Detail.CacheWaypoints)
					{
						MapController.AddToMap(WP, MapController.CurCache.ID);
					}
				}

				ListDistanceComboItems();
				UpdateNavigation();
			}
			catch(Exception err)
			{
				MapController.ShowError(err, "Error adding waypoint.");
			}
		}

		public void pbCopyLatLong_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbCopyLatLong.Image = MapController.Imgs.CopyLatLong.Inv;
		}

		public void pbCopyLatLong_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbCopyLatLong.Image = MapController.Imgs.CopyLatLong.Reg;

			// Formats the current position in the configured style: plain values for DD, 4
			// decimals for DM, 2 for DMS. A format not handled here leaves LatLongCB as it was,
			// and those old values are copied. The clipboard gets Y first, then X, separated by a
			// comma.
			switch(MapController.Setts.LatLongFormat)
			{
				case STool.Settings.LatLongFormats.DD:
					MapController.LatLongCB.X = MapController.CurCache.Position.X.ToString();
					MapController.LatLongCB.Y = MapController.CurCache.Position.Y.ToString();
					break;
				case STool.Settings.LatLongFormats.DM:
					MapController.LatLongCB.X = STool.stool.DDtoDM(MapController.CurCache.Position.X, 4, true);
					MapController.LatLongCB.Y = STool.stool.DDtoDM(MapController.CurCache.Position.Y, 4, true);
					break;
				case STool.Settings.LatLongFormats.DMS:
					MapController.LatLongCB.X = STool.stool.DDtoDMS(MapController.CurCache.Position.X, 2, true);
					MapController.LatLongCB.Y = STool.stool.DDtoDMS(MapController.CurCache.Position.Y, 2, true);
					break;
			}

			OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(MapController.LatLongCB.Y + ", " + MapController.LatLongCB.X);
		}

		/// <summary>
		/// These four checks compare image references, so a toggle counts as on only while its
		/// button holds exactly the shared On image object.
		/// </summary>
		public bool LogsOn()
		{
			return pbShowLogs.Image == MapController.Imgs.ShowLogs.On;
		}

		public bool VisitsOn()
		{
			return pbShowVisits.Image == MapController.Imgs.ShowVisits.On;
		}

		public bool BugsOn()
		{
			return pbShowBugs.Image == MapController.Imgs.ShowBugs.On;
		}

		public bool WaypointsOn()
		{
			return pbShowWaypoints.Image == MapController.Imgs.ShowWaypoints.On;
		}

		public void pbShowLogs_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// EnableButton flips the toggle first, so LogsOn already reports the new state when
			// Display is called. The section name is passed only when the section has just been
			// turned on. The other three toggles work the same way.
			EnableButton(pbShowLogs, MapController.Imgs.ShowLogs, true, !LogsOn());
			Display(MapController.CurCache.Cache, LogsOn(), BugsOn(), VisitsOn(), WaypointsOn(),
				LogsOn() ? "Logs" : null);
		}

		public void pbShowVisits_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			EnableButton(pbShowVisits, MapController.Imgs.ShowVisits, true, !VisitsOn());
			Display(MapController.CurCache.Cache, LogsOn(), BugsOn(), VisitsOn(), WaypointsOn(),
				VisitsOn() ? "Visits" : null);
		}

		public void pbShowWaypoints_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			EnableButton(pbShowWaypoints, MapController.Imgs.ShowWaypoints, true, !WaypointsOn());
			Display(MapController.CurCache.Cache, LogsOn(), BugsOn(), VisitsOn(), WaypointsOn(),
				WaypointsOn() ? "Waypoints" : null);
		}

		public void pbShowBugs_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			EnableButton(pbShowBugs, MapController.Imgs.ShowBugs, true, !BugsOn());
			Display(MapController.CurCache.Cache, LogsOn(), BugsOn(), VisitsOn(), WaypointsOn(),
				BugsOn() ? "Bugs" : null);
		}

		/// <summary>
		/// Turns a bool into "Yes" or "No" for display text.
		/// </summary>
		private string YesNo(bool Val)
		{
			return Val ? "Yes" : "No";
		}
		#endregion
	}
}
