/*
 * A dialog for editing per-company settings: the ODBC and ODBC_RES connection strings, the data
 * path, the scanned-invoice path and the internal and external URLs. The constructor loads the
 * stored values for the current company into the text boxes without raising their TextChanged
 * handlers. Every later edit sets a dirty flag that drives the save prompts. ValidateFields copies
 * the trimmed text into the public string fields and sets the shared GARLATOR.BaseForm.Company and
 * CompanyTxt, and Save then writes those fields through GARLATOR.DBBase. Radio buttons track
 * whether both connection strings name the Access 32-bit driver, the Access 64-bit driver or
 * something else, and clicking one rewrites the strings to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using static Webtid_Install.InstallFm;

namespace Webtid_Install
{
	public partial class ConnStrFm : GARLATOR.BaseForm
	{
		/// <summary>
		/// Trimmed values last loaded by SetNewCompany or copied by ValidateFields; Save writes
		/// these fields, not the text boxes, so edits made since the last validation are not saved.
		/// </summary>
		public string	_strOdbc		= "";
		public string	_strOdbcRes		= "";
		public string	_strDataPath	= "";
		public string	_strScanLev		= "";
		public string	_strIntern		= "";
		public string	_strExtern		= "";

		/// <summary>
		/// Saved and restored around DetectTypes but not read by this class.
		/// </summary>
		bool			_bConvert		= true;
		bool			_bUpdate		= true;
		/// <summary>
		/// Dirty flag: set by every TextChanged and radio CheckedChanged handler, cleared after
		/// loading or saving, checked before switching company and when closing.
		/// </summary>
		bool			_bChanged		= false;

		/// <summary>
		/// Backing store for the company combo: the key is the display name and the value is the
		/// company id, with "Default" mapped to "".
		/// </summary>
		Dictionary< string, object >	_cmbSource	= new Dictionary< string, object >();

		/// <summary>
		/// Driver names used both to detect the database type and as replacement text when
		/// converting between the 32-bit and 64-bit strings.
		/// </summary>
		const string	_strAccess32	= "Microsoft Access Driver (*.mdb)";
		const string	_strAccess64	= "Microsoft Access Driver (*.mdb, *.accdb)";

		public ConnStrFm( string strCompany, string strCompanyTxt, ArrayList arrCompanies )
		{
			InitializeComponent();

			// Set before anything else reads it, because the combo fill and every getter below use
			// BaseForm.Company.
			GARLATOR.BaseForm.Company = strCompany;

			bool bUseCompanyReg = GARLATOR.ConnectionStringWEBTID.UseCompanyReg();

			FillCompanyCombo( strCompanyTxt, true, true, cmbCompany, arrCompanies, _cmbSource, cmbCompany_SelectedIndexChanged );

			// When the current company text is "Default", the values come from the combo selection
			// instead, through SetNewCompany.
			if ( "Default" == GARLATOR.BaseForm.CompanyTxt )
				SetNewCompany();

			string strOdbc		= GARLATOR.ConnectionStringWEBTID.GetConnectionString( GARLATOR.BaseForm.Company, false );
			string strOdbcRes	= GARLATOR.ConnectionStringWEBTID.GetConnectionStringRes( GARLATOR.BaseForm.Company, false );
			string strDataPath	= GARLATOR.ConnectionStringWEBTID.GetDataPath( GARLATOR.BaseForm.Company, false );
			string strScanLev	= GARLATOR.DBBase.Get_ScanLevFaktPath( GARLATOR.BaseForm.Company, false );

			SetTextBoxSilent( tbOdbc,		strOdbc,		tbOdbc_TextChanged );
			SetTextBoxSilent( tbOdbcRes,	strOdbcRes,		tbOdbcRes_TextChanged );
			SetTextBoxSilent( tbDataPath,	strDataPath,	tbDataPath_TextChanged );
			SetTextBoxSilent( tbScanLev,	strScanLev,		tbScanLev_TextChanged );

			// Setting Checked raises cbCompany_CheckedChanged, which enables or disables the
			// company controls and calls DBBase.SetCompany.
			cbCompany.Checked = GARLATOR.StringExt.IsNotEmpty( strCompany ) || bUseCompanyReg;

			// The URLs are read from the database only when the company registry is not in use;
			// otherwise both URL boxes stay empty.
			if ( !bUseCompanyReg )
			{
				// Read url from database
				GetUrlFromDb();

				SetTextBoxSilent( tbIntern, _strIntern, tbIntern_TextChanged );
				SetTextBoxSilent( tbExtern, _strExtern, tbExtern_TextChanged );
			}

			// The form starts clean, whatever events were raised during setup.
			_bChanged = false;
		}

		#region staticMetoder
		/// <summary>
		/// Detaches the handler, sets the text and reattaches it, so a programmatic load does not
		/// mark the form dirty. The caller must pass the handler that is actually attached.
		/// </summary>
		public static void SetTextBoxSilent( TextBox ctrl, string strTxt, EventHandler ev )
		{
			ctrl.TextChanged -= ev;
			ctrl.Text = strTxt;
			ctrl.TextChanged += ev;
		}

		static string	_DEFAULT	= "Default";
		/// <summary>
		/// Rebuilds cmbSource as "Default" followed by each name in arrCompanies and binds the
		/// combo to it. A duplicate name, or one equal to "Default", makes Dictionary.Add throw,
		/// and the exception is logged. When arrCompanies is null the dictionary holds only
		/// "Default", the combo is not rebound and the handler stays detached.
		/// </summary>
		public static void FillCompanyCombo( string strCompanyTxt, bool bSelect, bool bAlwaysFill,  ComboBox cmbCompany, ArrayList arrCompanies, Dictionary< string, object > cmbSource, EventHandler selectedIndexChanged )
		{
			try
			{
				bool bUseCompanyReg	= GARLATOR.ConnectionStringWEBTID.UseCompanyReg();

				// With no company registry, the combo is filled only when the caller asks for it
				// with bAlwaysFill.
				if ( !bUseCompanyReg && !bAlwaysFill )
					return;
		
				cmbCompany.SelectedIndexChanged -= selectedIndexChanged;

				cmbSource.Clear();
				cmbSource.Add( _DEFAULT, "" );

				if ( null != arrCompanies )
				{
					foreach ( string strCompanyTmp in arrCompanies )
					{
						cmbSource.Add( strCompanyTmp, strCompanyTmp );
					}

					cmbCompany.DisplayMember		= "Key";
					cmbCompany.ValueMember			= "Value";

					// BaseForm.Company is read before the DataSource assignment and written back
					// after it, so it has the same value afterwards.
					string strCompany				= GARLATOR.BaseForm.Company;
					cmbCompany.DataSource			= new BindingSource( cmbSource, null );
					GARLATOR.BaseForm.Company					= strCompany;

					cmbCompany.SelectedIndexChanged += selectedIndexChanged;

					// The stored company is selected only when the registry is in use and a
					// company text was given; otherwise nothing is selected.
					if ( bSelect )
					{
						if ( bUseCompanyReg && GARLATOR.StringExt.IsNotEmpty( strCompanyTxt ) )
							cmbCompany.SelectedValue	= GARLATOR.BaseForm.Company;
						else
							cmbCompany.SelectedIndex	= -1;
					}
				}
			}
			catch ( Exception ex )
			{
				GARLATOR.ExceptionEx.Log( "(ConnStrFm.FillCompanyCombo) " + GARLATOR.StringExt.BR(1) + ex.Message, true, true );
			}
		}
		#endregion

		#region rutinF
		/// <summary>
		/// Only Access 32-bit disables the URL boxes. Disabled boxes are skipped by ValidateFields,
		/// and Save then does not write the URLs.
		/// </summary>
		void EnableDisableUrls()
		{
			tbIntern.Enabled	= !rb32.Checked;
			tbExtern.Enabled	= !rb32.Checked;
		}

		/// <summary>
		/// Picks the radio button from both connection strings. Access 32 or Access 64 is chosen
		/// only when both strings agree; any mix, such as one 32-bit and one 64-bit string, selects
		/// SQL. In silent mode the CheckedChanged handlers are detached, so the form is not marked
		/// dirty. The Click handlers, which rewrite the strings, are not raised by setting Checked
		/// in code.
		/// </summary>
		void DetectTypes( bool bConvert, bool bSilent )
		{
			DriverType	dt	= DetectDriverType( tbOdbc.Text.Trim() );
			DriverType	drt	= DetectDriverType( tbOdbcRes.Text.Trim() );

			bool		bTmp	= _bConvert;
			_bConvert			= bConvert;

			if ( bSilent )
			{
				rb32.CheckedChanged		-= rb32_CheckedChanged;
				rb64.CheckedChanged		-= rb64_CheckedChanged;
				rbSql.CheckedChanged	-= rbSql_CheckedChanged;
			}

			if ( DriverType.Acc32 == dt && DriverType.Acc32 == drt )
				rb32.Checked		= true;
			else if ( DriverType.Acc64 == dt && DriverType.Acc64 == drt )
				rb64.Checked		= true;
			else
				rbSql.Checked		= true;

			EnableDisableUrls();

			_bConvert			= bTmp;

			if ( bSilent )
			{
				rb32.CheckedChanged		+= rb32_CheckedChanged;
				rb64.CheckedChanged		+= rb64_CheckedChanged;
				rbSql.CheckedChanged	+= rbSql_CheckedChanged;
			}
		}
		#endregion

		#region form metoder
		void ConnStrFm_Load( object sender, EventArgs e )
		{
			// The radio buttons are set only after the text boxes have been filled by the
			// constructor.
			DetectTypes( false, true );
		}

		/// <summary>
		/// Copies the trimmed text into the _str fields, then checks the fields in order, stopping
		/// at the first failure with a message. The company text is required in company mode. ODBC
		/// and ODBC_RES are always required. The URLs are required only while their boxes are
		/// enabled. On success it sets the company globals and, unless Access 32 is selected, tries
		/// to open the database. bDb reports whether the database opened.
		/// </summary>
		bool ValidateFields( out bool bDb )
		{
			bDb							= false;

			try
			{
				_strOdbc				= tbOdbc.Text.Trim();
				_strOdbcRes				= tbOdbcRes.Text.Trim();
				_strDataPath			= tbDataPath.Text.Trim();
				_strScanLev				= tbScanLev.Text.Trim();
				_strIntern				= tbIntern.Text.Trim();
				_strExtern				= tbExtern.Text.Trim();
				string strCompany		= tbCompany.Text.Trim();

				if ( cbCompany.Checked && GARLATOR.StringExt.IsEmpty( strCompany ) )
				{
					MessageBox.Show( "Du har kryssat i Företag men inte angett något företag", "Redigera anslutningssträngar", MessageBoxButtons.OK, MessageBoxIcon.Stop );
					return false;
				}

				if ( GARLATOR.StringExt.IsEmpty( _strOdbc ) )
				{
					MessageBox.Show( "Du har inte angivit ODBC.", "Redigera anslutningssträngar", MessageBoxButtons.OK, MessageBoxIcon.Stop );
					tbOdbc.Focus();
					return false;
				}

				if ( GARLATOR.StringExt.IsEmpty( _strOdbcRes ) )
				{
					MessageBox.Show( "Du har inte angivit ODBC_RES.", "Redigera anslutningssträngar", MessageBoxButtons.OK, MessageBoxIcon.Stop );
					tbOdbcRes.Focus();
					return false;
				}

				if ( tbIntern.Enabled && GARLATOR.StringExt.IsEmpty( _strIntern ) )
				{
					MessageBox.Show( "Du har inte angivit någon Intern URL.", "Redigera anslutningssträngar", MessageBoxButtons.OK, MessageBoxIcon.Stop );
					tbIntern.Focus();
					return false;
				}

				if ( tbExtern.Enabled && GARLATOR.StringExt.IsEmpty( _strExtern ) )
				{
					MessageBox.Show( "Du har inte angivit någon Extern URL.", "Redigera anslutningssträngar", MessageBoxButtons.OK, MessageBoxIcon.Stop );
					tbExtern.Focus();
					return false;
				}


				// Now ok to set variables
				//
				if ( cbCompany.Checked )
				{
					// The company id comes from the combo selection when there is one; a name
					// typed for a new company leaves the combo unselected, so the typed text is
					// used as the id.
					GARLATOR.BaseForm.CompanyTxt	= strCompany;
					if ( cmbCompany.SelectedIndex > -1 )
						GARLATOR.BaseForm.Company	= cmbCompany.SelectedValue.ToString();
					else
						GARLATOR.BaseForm.Company	= GARLATOR.BaseForm.CompanyTxt;
				}
				else
				{
					GARLATOR.BaseForm.CompanyTxt	= "";
					GARLATOR.BaseForm.Company	= "";
				}


				// Check if db exists
				//
				if ( !rb32.Checked )
				{
					try
					{
						// An exception from the open attempt counts as a failed open, and bDb
						// stays false.
						bDb					= GARLATOR.DBBase.CheckOpenDB( _strOdbc );
					}
					catch
					{
					}

					if ( !bDb )
					{
						if ( MessageBox.Show( "Databasen för angivna anslutningssträngar går inte att öppna.\nIntern/Extern Url kan inte sparas.\n\nVill du fortsätta?", "Kontrollerar databasen", MessageBoxButtons.YesNo, MessageBoxIcon.Stop ) == DialogResult.No )
							return false;
					}
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Fel (ConnStrFm.ValidateFields): " + ex.Message, "Validera fält", MessageBoxButtons.OK, MessageBoxIcon.Stop );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Save is called with the uniqueness check on, so a new company name typed in company mode
		/// is added before saving. Setting DialogResult to OK means FormClosing skips the
		/// unsaved-changes prompt.
		/// </summary>
		void btnOK_Click( object sender, EventArgs e )
		{
			bool bDb;
			if ( !ValidateFields( out bDb ) )
				return;

			Save( true, bDb );

			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion // form metoder

		#region eventhandlers
		/// <summary>
		/// Looks for the 32-bit driver name, then the 64-bit name, as substrings; neither name
		/// contains the other. For example, "DRIVER={Microsoft Access Driver (*.mdb,
		/// *.accdb)};DBQ=..." gives Acc64, while an empty string or any other driver gives Sql.
		/// </summary>
		DriverType DetectDriverType( string strDriver )
		{
			if ( -1 != strDriver.IndexOf( _strAccess32 ) )
				return DriverType.Acc32;
			else if ( -1 != strDriver.IndexOf( _strAccess64 ) )
				return DriverType.Acc64;
			else
				return DriverType.Sql;
		}

		void ChooseDataPath()
		{
			Cursor	saveCursor		= Cursor.Current;

			try
			{
				string strCurDir	= tbDataPath.Text.Trim();
				bool bSQL;
				// SetPathToByggData_Base may change strCurDir through ref. Only on true is the
				// path used; the text box update then marks the form dirty.
				if ( SetPathToByggData_Base( ref strCurDir, out bSQL ) )
				{
					tbDataPath.Text = strCurDir;

					Cursor.Current				= Cursors.WaitCursor;

					// Ändra snabbt till mappens rättigheter...
					//
					InstallFm.SetFileSystemAccessRights( strCurDir );
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Fel (ConnStrFm.btnDataPath_Click): " + ex.Message, "Välj DataPath", MessageBoxButtons.OK, MessageBoxIcon.Stop );
				return;
			}
			finally
			{
				Cursor.Current				= saveCursor;
			}
		}

		void väljKatalogFörDATAPATHToolStripMenuItem_Click( object sender, EventArgs e )
		{
			ChooseDataPath();
		}

		void btnDataPath_Click( object sender, EventArgs e )
		{
			ChooseDataPath();
		}

		void angeExempelFörFTPToolStripMenuItem_Click( object sender, EventArgs e )
		{
			// Overwrites DATA_PATH with a fixed FTP template; TextChanged marks the form dirty.
			tbDataPath.Text					= "ftp://XXX.XXX.XXX.XXX/";
		}

		void cbCompany_CheckedChanged( object sender, EventArgs e )
		{
			tbCompany.Enabled				= cbCompany.Checked;
			cmbCompany.Enabled				= cbCompany.Checked;

			// Only the mode is passed here, with an empty company; Save passes the real company
			// later.
			GARLATOR.DBBase.SetCompany( "", cbCompany.Checked );
		}

		void UpdateCompanyTextBox( string strText )
		{
			SetTextBoxSilent( tbCompany, strText, tbCompany_TextChanged );
		}

		#region Combo events
		/// <summary>
		/// With an empty company text the selection is cleared while the handler is still attached,
		/// so cmbCompany_SelectedIndexChanged runs and empties the company text box. Otherwise the
		/// value is selected silently.
		/// </summary>
		static void SetCmbCompanySelVal( string strCompany, string strCompanyTxt, ComboBox cmbCompany, EventHandler cmbCompany_SelectedIndexChanged )
		{
			if ( GARLATOR.StringExt.IsEmpty( strCompanyTxt ) )
			{
				cmbCompany.SelectedIndex				= -1;
			}
			else
			{
				cmbCompany.SelectedIndexChanged			-= cmbCompany_SelectedIndexChanged;
				cmbCompany.SelectedValue				= strCompany;
				cmbCompany.SelectedIndexChanged			+= cmbCompany_SelectedIndexChanged;
			}

		}
		void SetCmbCompanySelVal( string strCompany, string strCompanyTxt )
		{
			SetCmbCompanySelVal( strCompany, strCompanyTxt, cmbCompany, cmbCompany_SelectedIndexChanged );
		}

		/// <summary>
		/// Loads everything for the selected combo entry: connection strings and paths through
		/// GetConnStrings, then the URLs from the database. All boxes are filled silently and the
		/// radio buttons are set silently, so the form ends clean. If nothing is selected,
		/// SelectedValue is null, and the resulting exception is logged with the form left
		/// unchanged. The "Default" entry gives the company id "".
		/// </summary>
		void SetNewCompany()
		{
			try
			{
				GARLATOR.BaseForm.CompanyTxt					= cmbCompany.Text;
				GARLATOR.BaseForm.Company					= cmbCompany.SelectedValue.ToString();

				GetConnStrings( GARLATOR.BaseForm.Company, out _strOdbc, out _strOdbcRes, out _strDataPath, out _strScanLev );

				SetTextBoxSilent( tbOdbc,		_strOdbc,			tbOdbc_TextChanged );
				SetTextBoxSilent( tbOdbcRes,	_strOdbcRes,		tbOdbcRes_TextChanged );
				SetTextBoxSilent( tbDataPath,	_strDataPath,		tbDataPath_TextChanged );
				SetTextBoxSilent( tbScanLev,	_strScanLev,		tbScanLev_TextChanged );

				// Cleared first so a failed database read does not leave the previous company's
				// URLs in place.
				_strIntern								= "";
				_strExtern								= "";

				GetUrlFromDb();

				SetTextBoxSilent( tbIntern,		_strIntern,			tbIntern_TextChanged );
				SetTextBoxSilent( tbExtern,		_strExtern,			tbExtern_TextChanged );

				UpdateCompanyTextBox( GARLATOR.BaseForm.CompanyTxt );

				DetectTypes( false, true );

				_bChanged				= false;
			}
			catch ( Exception ex )
			{
				GARLATOR.ExceptionEx.Log( "(ConnStrFm.SetNewCompany) " + GARLATOR.StringExt.BR(1) + ex.Message, true, true );
			}
		}

		void cmbCompany_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				// A cleared selection, such as after typing a new name, only empties the company
				// text box.
				if ( cmbCompany.SelectedIndex < 0 )
				{
					UpdateCompanyTextBox( "" );
					return;
				}

				if ( GARLATOR.StringExt.IsEmpty( cmbCompany.Text ) )
					return;

				// With unsaved edits the user may save them to the company being left before the
				// new one loads.
				if ( _bChanged )
				{
					if ( MessageBox.Show( "Vill du spara företagsinställningarna?", "Nytt företag valt", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
					{
						// ValidateFields sets BaseForm.Company from the combo, which already shows
						// the new entry. The old values are kept here and restored afterwards, so
						// the save goes to the company the edits belong to.
						string	strCompany		= GARLATOR.BaseForm.Company;
						string	strCompanyTxt	= GARLATOR.BaseForm.CompanyTxt;
						bool	bDb;

						if ( !ValidateFields( out bDb ) )
						{
							// If validation fails, the combo and the current company go back to
							// the previous company without raising this handler again, so the
							// unsaved edits stay on screen.
							GARLATOR.BaseForm.Company		= strCompany;
							GARLATOR.BaseForm.CompanyTxt	= strCompanyTxt;
							SetCmbCompanySelVal( strCompany, strCompanyTxt );
							return;
						}

						GARLATOR.BaseForm.Company		= strCompany;
						GARLATOR.BaseForm.CompanyTxt	= strCompanyTxt;

						Save( true, bDb );
					}
				}
				// Runs whether or not the user saved, so answering No discards the edits.
				SetNewCompany();
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Fel (ConnStrFm.cmbCompany_SelectedIndexChanged): " + ex.Message, "Hämta företag", MessageBoxButtons.OK, MessageBoxIcon.Stop );
			}
		}
		#endregion // Combo events

		/// <summary>
		/// Reads WEBTID_URL and WEBTID_URL_E into _strIntern and _strExtern, using the
		/// parameterless connection string. If the open fails or anything throws, it returns false
		/// and leaves both fields as they were.
		/// </summary>
		bool GetUrlFromDb()
		{
			try
			{
				if ( GARLATOR.DBBase.CheckOpenDB( GARLATOR.ConnectionStringWEBTID.GetConnectionString() ) )
				{
					GARLATOR.DBBase.ReadGlobalReg( "WEBTID_URL",		out _strIntern, "", GARLATOR.ConnectionStringWEBTID.GetConnectionString() );
					GARLATOR.DBBase.ReadGlobalReg( "WEBTID_URL_E",	out _strExtern, "", GARLATOR.ConnectionStringWEBTID.GetConnectionString() );

					return true;
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Rewrites a 64-bit driver name to the 32-bit one in both strings. Each assignment raises
		/// TextChanged and marks the form dirty. A string that still is not 32-bit afterwards, such
		/// as a SQL string, gets a warning asking for a manual edit.
		/// </summary>
		void rb32_Click( object sender, EventArgs e )
		{
			string strOdbc			= tbOdbc.Text.Trim();
			if ( DriverType.Acc64 == DetectDriverType( strOdbc ) )
				tbOdbc.Text				= strOdbc.Replace( _strAccess64, _strAccess32 );
			string strOdbcRes		= tbOdbcRes.Text.Trim();
			if ( DriverType.Acc64 == DetectDriverType( strOdbcRes ) )
				tbOdbcRes.Text			= strOdbcRes.Replace( _strAccess64, _strAccess32 );


			if ( DriverType.Acc32 != DetectDriverType( tbOdbc.Text ) )
				MessageBox.Show( "Det gick inte att automatiskt omvandla ODBC-strängen till 32-bitars.\r\nDu måste göra den justeringen manuellt.", " ", MessageBoxButtons.OK, MessageBoxIcon.Warning );

			if ( DriverType.Acc32 != DetectDriverType( tbOdbcRes.Text ) )
				MessageBox.Show( "Det gick inte att automatiskt omvandla ODBC_Res-strängen till 32-bitars.\r\nDu måste göra den justeringen manuellt.", " ", MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}

		/// <summary>
		/// The same as rb32_Click, in the other direction: 32-bit names become 64-bit, with a
		/// warning for each string that is still not 64-bit.
		/// </summary>
		void rb64_Click( object sender, EventArgs e )
		{
			string strOdbc			= tbOdbc.Text.Trim();
			if ( DriverType.Acc32 == DetectDriverType( strOdbc ) )
				tbOdbc.Text				= strOdbc.Replace( _strAccess32, _strAccess64 );

			string strOdbcRes	= tbOdbcRes.Text.Trim();
			if ( DriverType.Acc32 == DetectDriverType( strOdbcRes ) )
				tbOdbcRes.Text		= strOdbcRes.Replace( _strAccess32, _strAccess64 );


			if ( DriverType.Acc64 != DetectDriverType( tbOdbc.Text ) )
				MessageBox.Show( "Det gick inte att automatiskt omvandla ODBC-strängen till 64-bitars.\r\nDu måste göra den justeringen manuellt.", " ", MessageBoxButtons.OK, MessageBoxIcon.Warning );

			if ( DriverType.Acc64 != DetectDriverType( tbOdbcRes.Text ) )
				MessageBox.Show( "Det gick inte att automatiskt omvandla ODBC_Res-strängen till 64-bitars.\r\nDu måste göra den justeringen manuellt.", " ", MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}

		/// <summary>
		/// Replaces both strings with a fixed SQL Server template, discarding what was typed.
		/// </summary>
		void rbSql_Click( object sender, EventArgs e )
		{
			tbOdbc.Text				= "DRIVER=SQL Server;SERVER=aaa.bbb.ccc.eee\\sql_namn,port;DATABASE=db_namn;UID=garlator;PWD=hemligt";
			tbOdbcRes.Text			= "DRIVER=SQL Server;SERVER=aaa.bbb.ccc.eee\\sql_namn,port;DATABASE=db_namn;UID=garlator;PWD=hemligt";
		}
		/// <summary>
		/// Not silent: each cleared box raises TextChanged, so the form is dirty afterwards.
		/// </summary>
		void ClearAllTxtFields()
		{
			tbOdbc.Text				= "";
			tbOdbcRes.Text			= "";
			tbDataPath.Text			= "";
			tbScanLev.Text			= "";
			tbIntern.Text			= "";
			tbExtern.Text			= "";
		}
		
		/// <summary>
		/// Typing in the company box starts a new company: the combo selection and the company
		/// globals are cleared, and all fields are emptied. The combo handler is detached so
		/// clearing the selection neither prompts nor reloads.
		/// </summary>
		void tbCompany_TextChanged( object sender, EventArgs e )
		{
			if ( !_bUpdate )
				return;

			cmbCompany.SelectedIndexChanged	-= cmbCompany_SelectedIndexChanged;
			
			cmbCompany.SelectedIndex		= -1;
			GARLATOR.BaseForm.Company					= "";
			GARLATOR.BaseForm.CompanyTxt				= "";

			ClearAllTxtFields();

			cmbCompany.SelectedIndexChanged	+= cmbCompany_SelectedIndexChanged;
		}

		void tbIntern_Leave( object sender, EventArgs e )
		{
			if ( GARLATOR.StringExt.IsEmpty( tbIntern.Text ) )
				return;

			if ( tbIntern.Text.IndexOf( "http", StringComparison.OrdinalIgnoreCase ) == -1 )
				tbIntern.Text		= "http://" + tbIntern.Text;

			if ( !tbIntern.Text.EndsWith( "/" ) )
				tbIntern.Text		+= "/";
		}

		void tbExtern_Leave( object sender, EventArgs e )
		{
			if ( GARLATOR.StringExt.IsEmpty( tbExtern.Text ) )
				return;

			if ( tbExtern.Text.IndexOf( "http", StringComparison.OrdinalIgnoreCase ) == -1 )
				tbExtern.Text		= "http://" + tbExtern.Text;

			if ( !tbExtern.Text.EndsWith( "/" ) )
				tbExtern.Text		+= "/";
		}

		/// <summary>
		/// Shows a fixed text of sample connection strings and invoice paths in a non-modal InfoFm
		/// window.
		/// </summary>
		void visaDiverseExempelToolStripMenuItem_Click( object sender, EventArgs e )
		{
			string strExempel		=

@"[ Access 32-bit ]
DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\ByggData\objekt.bsm
DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\ByggData\resurser.bsm

[ Access 64-bit]
DRIVER={Microsoft Access Driver (*.mdb, *.accdb)};DBQ=C:\ByggData\objekt.bsm
DRIVER={Microsoft Access Driver (*.mdb, *.accdb)};DBQ=C:\ByggData\resurser.bsm

[ SQL ]
DRIVER=SQL Server;SERVER=DBSERVER01\SQLEXPRESS;DATABASE=garlatorExempelbolaget;UID=bsotest;PWD=bsotest
DRIVER=SQL Server;SERVER=192.168.105.30\SQLEXPRESS;DATABASE=garlatorExempelbolaget;UID=bsotest;PWD=bsotest
DRIVER=SQL Server;SERVER=192.168.105.30\SQLEXPRESS,1433;DATABASE=garlatorExempelbolaget;UID=bsotest;PWD=bsotest


[ ScanLevFaktPath : Sökväg till BYGGsamordnarens fakturafiler ]
C:\ByggData\000Levfakturor\<faktbild;trimright03tkn>000\<faktbild>.PDF
\\SERVER\Byggdata\000ScanFakt\<faktbild;trimright03tkn>000\<faktbild>.PDF

ftp:
000Levfakturor\<faktbild;trimright03tkn>000\<faktbild>.PDF";


			InfoFm frmInfo			= new InfoFm( "Diverse exempel", strExempel );
			frmInfo.Show();
		}

		/// <summary>
		/// Exact, case-sensitive match against the combo keys, so "Default" is never unique, while
		/// "Abc" and "abc" count as different names.
		/// </summary>
		bool CheckIfUnique( string strCompany )
		{
			if ( _cmbSource.ContainsKey( strCompany ) )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds the name with itself as id, rebinds the combo, and makes it the current company in
		/// both globals and the text box. Callers detach the combo handler first so the selection
		/// does not trigger a company switch. DetectTypes runs non-silently here, so a radio change
		/// can mark the form dirty.
		/// </summary>
		void AddNewCompany( string strCompany )
		{
			_cmbSource.Add( strCompany, strCompany );
			cmbCompany.DataSource		= new BindingSource( _cmbSource, null );

			GARLATOR.BaseForm.Company				= strCompany;
			GARLATOR.BaseForm.CompanyTxt			= strCompany;

			UpdateCompanyTextBox( strCompany );

			cmbCompany.SelectedValue		= strCompany;

			DetectTypes( false, false );
		}

		void kopieraTillNyttFöretagToolStripMenuItem_Click( object sender, EventArgs e )
		{
			// Copying only applies in company mode.
			if ( !cbCompany.Checked )
				return;

			CompanyFm frmKopiera	= new CompanyFm();
			if ( frmKopiera.ShowDialog() != DialogResult.OK )
				return;

			// A trimmed empty name is not a key, so it passes the uniqueness check.
			string strCompany		= frmKopiera.tbCompany.Text.Trim();
			if ( !CheckIfUnique( strCompany ) )
			{
				MessageBox.Show( @"Företagsnamnet används redan.", "Ej unikt", MessageBoxButtons.OK, MessageBoxIcon.Stop );
				return;
			}

			cmbCompany.SelectedIndexChanged	-= cmbCompany_SelectedIndexChanged;
			AddNewCompany( strCompany );
			// Save writes the current _str fields under the new company, which clones the last
			// loaded or validated values. bDb is passed as true, so the URLs are written unless
			// Access 32 is selected.
			Save( false, true );
			cmbCompany.SelectedIndexChanged	+= cmbCompany_SelectedIndexChanged;
		}

		/// <summary>
		/// Removes the registry subkey named for the current company under Registry.CurrentConfig;
		/// an empty key name does nothing. DeleteSubKey throws if the subkey is missing or has
		/// children, and the caller catches this.
		/// </summary>
		void DeleteCompanyKey()
		{
			string strConn		= GARLATOR.DBBase.GetConnectionStringKey( GARLATOR.BaseForm.Company );

			if ( GARLATOR.StringExt.IsEmpty( strConn ) )
				return;

			RegistryKey userRoot	= Registry.CurrentConfig;
			userRoot.DeleteSubKey( strConn );
		}

		/// <summary>
		/// Writes the _str fields, not the text boxes, under BaseForm.Company, then calls
		/// SafeSave_GARLATOR_WWW with the connection strings and data path. The URLs go to the
		/// database only when it opened (bDb) and the type is not Access 32. On an exception a
		/// message is shown and the dirty flag stays set.
		/// </summary>
		void Save( bool bCheckUnique, bool bDb )
		{
			try
			{
				string strCompany	= tbCompany.Text.Trim();
				// In company mode, saving under a typed name that is not yet in the combo adds it
				// as a new company first, with the handler detached so no switch happens.
				if ( bCheckUnique && cbCompany.Checked && CheckIfUnique( strCompany ) )
				{
					cmbCompany.SelectedIndexChanged	-= cmbCompany_SelectedIndexChanged;
					AddNewCompany( strCompany );
					cmbCompany.SelectedIndexChanged	+= cmbCompany_SelectedIndexChanged;
				}

				GARLATOR.DBBase.SetCompany( GARLATOR.BaseForm.Company, cbCompany.Checked );

				GARLATOR.DBBase.SetODBCKey(		_strOdbc,			GARLATOR.BaseForm.Company);
				GARLATOR.DBBase.SetODBCResKey(		_strOdbcRes,		GARLATOR.BaseForm.Company);
				GARLATOR.DBBase.SetDataPath(		_strDataPath,		GARLATOR.BaseForm.Company);
				GARLATOR.DBBase.SetScanLev(		_strScanLev,		GARLATOR.BaseForm.Company);

				if ( bDb && !rb32.Checked )
				{
					GARLATOR.DBBase.WriteGlobalReg( "WEBTID_URL",		_strIntern );
					GARLATOR.DBBase.WriteGlobalReg( "WEBTID_URL_E",		_strExtern );
				}

				GARLATOR.DBBase.SafeSave_GARLATOR_WWW( _strOdbc, _strOdbcRes, _strDataPath );

				_bChanged		= false;
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Fel (ConnStrFm.btnSave_Click): " + ex.Message, "Spara företag", MessageBoxButtons.OK, MessageBoxIcon.Stop );
				return;
			}
		}

		void btnSave_Click( object sender, EventArgs e )
		{
			bool bDb;
			if ( !ValidateFields( out bDb ) )
				return;

			// Unlike btnOK_Click, the dialog stays open after saving.
			Save( true, bDb );
		}

		void rb32_CheckedChanged( object sender, EventArgs e )
		{
			EnableDisableUrls();

			_bChanged		= true;
		}

		void rb64_CheckedChanged( object sender, EventArgs e )
		{
			EnableDisableUrls();

			_bChanged		= true;
		}

		void rbSql_CheckedChanged( object sender, EventArgs e )
		{
			EnableDisableUrls();

			_bChanged		= true;
		}

		void tbOdbc_TextChanged( object sender, EventArgs e )
		{
			_bChanged		= true;
		}

		void tbOdbcRes_TextChanged( object sender, EventArgs e )
		{
			_bChanged		= true;
		}
 
		void tbDataPath_TextChanged( object sender, EventArgs e )
		{
			_bChanged		= true;
		}

		void tbScanLev_TextChanged( object sender, EventArgs e )
		{
			_bChanged		= true;
		}

		void tbIntern_TextChanged( object sender, EventArgs e )
		{
			_bChanged		= true;
		}

		void tbExtern_TextChanged( object sender, EventArgs e )
		{
			_bChanged		= true;
		}

		void kopieraTillKlippbordetToolStripMenuItem_Click( object sender, EventArgs e )
		{
			string strOdbc		= tbOdbc.Text.Trim();
			string strOdbcRes	= tbOdbcRes.Text.Trim();
			string strDataPath	= tbDataPath.Text.Trim();
			string strLevScan	= tbScanLev.Text.Trim();
			string strIntern	= tbIntern.Text.Trim();
			string strExtern	= tbExtern.Text.Trim();
			// Each trimmed field is passed through StringExt.bra with 1 before concatenation, in
			// on-screen order.
			Clipboard.SetText( GARLATOR.StringExt.bra( strOdbc, 1 ) + GARLATOR.StringExt.bra( strOdbcRes, 1 ) + GARLATOR.StringExt.bra( strDataPath, 1 ) + GARLATOR.StringExt.bra( strLevScan, 1 ) + GARLATOR.StringExt.bra( strIntern, 1 ) + GARLATOR.StringExt.bra( strExtern, 1 ) );
		}
		#endregion // eventhandlers
		
		/// <summary>
		/// Needs company mode and a current company, and asks for confirmation. The combo entry is
		/// removed by its display name (CompanyTxt), and the registry key by the company id. The
		/// dirty flag is cleared first so the later selection changes do not offer to save the
		/// deleted company.
		/// </summary>
		void raderaFöretagToolStripMenuItem_Click( object sender, EventArgs e )
		{
			try
			{
				if ( !cbCompany.Checked )
					return;

				if ( GARLATOR.StringExt.IsEmpty( GARLATOR.BaseForm.Company ) )
					return;

				if ( MessageBox.Show( "Är du säker på att du vill Radera företagsinställningar för: " + GARLATOR.BaseForm.CompanyTxt + "?",
									"Radera företag",
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question ) != DialogResult.Yes )
					return;

				// Remove
				//
				_bChanged					= false;

				_cmbSource.Remove( GARLATOR.BaseForm.CompanyTxt );

				DeleteCompanyKey();

				GARLATOR.BaseForm.Company					= "";
				// Rebinding may raise the combo handler, which then loads whichever entry is
				// selected.
				cmbCompany.DataSource		= new BindingSource( _cmbSource, null );

				DetectTypes( false, false );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Fel (ConnStrFm.raderaFöretagToolStripMenuItem_Click): " + ex.Message, "Radera företag", MessageBoxButtons.OK, MessageBoxIcon.Stop );
				return;
			}
		}

		void ConnStrFm_FormClosing( object sender, FormClosingEventArgs e )
		{
			// Only a Cancel result can prompt, as when a modal dialog is closed from its title
			// bar. btnOK_Click sets OK before closing, so the prompt is skipped after a save.
			if ( DialogResult.Cancel == DialogResult )
			{
				if ( _bChanged )
				{
					if ( MessageBox.Show( "Du har inte sparat. Vill du fortsätta?",
											"Du har inte sparat",
											MessageBoxButtons.YesNo,
											MessageBoxIcon.Question ) == DialogResult.No )
					{
						e.Cancel			= true;
					}
				}
			}
		}
	}
}
