/*
 * Holds the bracketed tag strings used as keys in the Hashtable maps passed around the program,
 * grouped by the comments in the file, plus one static method that copies a project member's
 * values from one map into another under a second set of tags. A constant's text is the key
 * itself, angle brackets included, so two constants with the same text address one and the same
 * map entry. ProjMembCodesToBestallarCodes reads each value from the source map through
 * HashExt.GetStr and writes it straight into the destination map through HashExt.SetAt.
 */
using System.Collections;
using System.IO;


namespace GARLATOR
{
    //----------------------------------------------------------------------------------
    public class DocCodeConst
    {
        /// <summary>
        /// Has the same text as PRJMEMB_PROJID, so both constants read and write one shared map
        /// entry; changing the text of one of them without the other splits them into two keys.
        /// </summary>
        public const string DC_PROJID = "<projid>";

        /// <summary>
        /// Each DC_EV_ tag has its own distinct text, so every event field gets a separate key; a
        /// tag is matched as exact text, so editing one breaks any key already stored under the old
        /// text.
        /// </summary>
        public const string DC_EV_EVENTID = "<idevent>";
        public const string DC_EV_FUNCTION = "<function>";
        public const string DC_EV_TYP = "<eventtyp>";
        public const string DC_EV_KONTTYP = "<konttyp>";

        public const string DC_EV_PARENTID = "<eventparentid>";
        public const string DC_EV_CLSID = "<eventclsid>";

        public const string DC_EV_ORDER = "<eventorder>";
        public const string DC_EV_NAME = "<eventname>";
        public const string DC_EV_START = "<eventstart>";
        public const string DC_EV_SLUT = "<eventslut>";
        public const string DC_EV_LENGTH = "<eventlength>";
        public const string DC_EV_RELTIME = "<eventreltime>";
        public const string DC_EV_SUBTYP = "<eventsubtyp>";
        public const string DC_EV_CEXREF = "<eventcexref>";
        public const string DC_EV_NEXREF = "<eventnexref>";

        public const string DC_EV_NFINISH = "<eventnfinish>";
        public const string DC_EV_TSFINISH = "<eventtsfinish>";
        public const string DC_EV_PRIO = "<eventprioritet>";
        public const string DC_EV_NOT = "<eventnotering>";
        public const string DC_EV_CTYP = "<eventctyp>";
        public const string DC_EV_ANTECKNING = "<eventanteckning>";

        //Doc
        public const string DC_DOC_DOCID = "<doknr>";
        public const string DC_DOC_SERIENR = "<serienr>";
        public const string DC_COMP_COMPID = "<foretag_index>";
        public const string DC_COMP_CONTACTID = "<kontakt_index>";
        public const string DC_INK_INKOPID = "<inkopid>";
        public const string DC_DEB_DEBID = "<debitid>";

        //Mail
        // info about subject, body and recipients
        public const string DC_MAIL_SUBJECT = "<rubrik>";
        public const string DC_MAIL_BODYTXT = "<meddeland>";
        public const string DC_MAIL_RECIPIENTS = "<mail_mottagare>";
        public const string DC_MAIL_RECIPIENTS_BCC = "<mail_mottagare_bcc>";

        public const string DC_MAIL_SAVEREFERENCE = "<save_mail_reference>";

        // yes/no.  sending email with COM
        public const string DC_MAIL_LOG_DONE = "<mail_log_file_done>";
        public const string DC_MAIL_REFERENCE_ID = "<mail_reference_id>";
        public const string DC_MAIL_REFERENCE_FILE = "<mail_reference_file>";

        // mail template 
        public const string DC_MAIL_TEMPLATE_FILE = "<mailmall_filnamn>";
        public const string DC_MAIL_TEMPLATE_TEMPDIR = "<mailmall_tempdir>";
        public const string DC_MAIL_TEMPLATE_TEMPHTMFILE = "<mailmall_temphtmfile>";

        // file-directory for file to be attached
        public const string DC_MAIL_SAVEPATH = "<mail_savepath>";

        // mailclient
        public const string DC_MAIL_CLIENT_APP = "<mail_client_app>";
        /// <summary>
        /// These two hold plain words without angle brackets, unlike the tags around them, so they
        /// are not shaped as tag keys.
        /// </summary>
        public const string CLIENT_APP_OUTLOOK = "Outlook_COM";
        public const string CLIENT_APP_SMAPI = "SendByMAPI";

        
        // File save to dir
        public const string DC_DOK_SAVEPATH = "<dokument_savepath>"; // path to saved file
        public const string DC_DOK_NOSUBJECT = "<ingen_rubrik>"; // true / false

        // Mall
        public const string DC_MALL_PATH = "<mallpath>";
        public const string DC_MALL_NAME = "<mallname>";
        public const string DC_MALL_SUFFIX = "<mallsuffix>";
        public const string DC_MALL_FILENAME = "<mallfilename>";
        public const string DC_MALL_PATH_SHORT = "<mallpath_short>"; // hard coded path (not user defined in sys info)
        public const string DC_MALL_PATH_SEARCH = "<mallpath_search>"; // search path (user defined)
        public const string DC_MALL_USERDEFINED = "<mall_userdefined>";
        public const string DC_MALL_PROJDEFINED = "<mall_projdefined>";
        public const string DC_MALL_BASE_PATH = "<mallbasepath>";
        public const string DC_MALL_PATHNAME = "<mallpathname>";

        // project member codes
        public const string PRJORG_INIT_LISTKAT = "<init_kategori>";
        public const string PRJORG_INIT_LISTROL = "<init_roll>";
        public const string PRJORG_LISTNICENAME = "<listnamn>";
        public const string PRJORG_LISTID = "<listid>";
        public const string PRJORG_LISTNAME = "<lista>";
        public const string PRJORG_LISTTYPE = "<listtyp>";   // table porg_lists eller lspkmem

        /// <summary>
        /// ProjMembCodesToBestallarCodes reads fifteen of the PRJMEMB_ tags, from PRJMEMB_FORNAMN
        /// down to PRJMEMB_NOTE; the tags above PRJMEMB_FORNAMN and the two project tags below
        /// PRJMEMB_NOTE are not copied by it.
        /// </summary>
        public const string PRJMEMB_ID = "<prjmembid>";
        /// <summary>
        /// Its text differs from that of PRJMEMB_ID, so a map holds the two as separate entries.
        /// </summary>
        public const string PRJMEMB_IDALIAS = "<porgmembid>";       // same as <prjmembid>
        public const string PRJMEMB_KAT = "<porgkategori>";
        public const string PRJMEMB_KATNAME = "<ccatname>";
        public const string PRJMEMB_KATINDEX = "<cnindex>";
        public const string PRJMEMB_KATID = "<porgkategoriid>";
        public const string PRJMEMB_KATORDER = "<cnorder>";
        public const string PRJMEMB_ROLL = "<porgroll>";
        public const string PRJMEMB_FORNAMN = "<porgfornamn>";
        public const string PRJMEMB_EFTERNAMN = "<porgefternamn>";
        public const string PRJMEMB_FOR_EFTERNAMN = "<porgkontakt>";
        public const string PRJMEMB_FORETAG = "<porgforetag>";

        public const string PRJMEMB_POSTADRESS = "<porgpostadress>";
        public const string PRJMEMB_POSTNR = "<porgpostnr>";
        public const string PRJMEMB_ORT = "<porgort>";
        public const string PRJMEMB_TEL = "<porgtel>";
        public const string PRJMEMB_TEL2 = "<porgtel2>";
        public const string PRJMEMB_MOBIL = "<porgmobil>";
        public const string PRJMEMB_FAX = "<porgfax>";
        public const string PRJMEMB_EPOST = "<porgepost>";
        public const string PRJMEMB_ORGNR = "<porgorgnr>";
        public const string PRJMEMB_LEVNR = "<porglevnr>";
        public const string PRJMEMB_NOTE = "<porganteckningar>";

        public const string PRJMEMB_PROJIDALIAS = "<nprojid>";  // synonymous to PRJMEMB_PROJID
        /// <summary>
        /// Shares its text with DC_PROJID, while PRJMEMB_PROJIDALIAS above has the different text
        /// &lt;nprojid&gt; and is a separate key.
        /// </summary>
        public const string PRJMEMB_PROJID = "<projid>";


        //------------------

        public const string _DEBIT_HELP = "19000";       // constant for no YYYY
        /// <summary>
        /// Together with _DEBIT_HELP and _WEBTID_HELP, these are digit strings rather than
        /// bracketed tags, and each of the three has a different value.
        /// </summary>
        public const string _KAL_HELP = "15000";         // constant for no YYYY
        public const string _WEBTID_HELP = "21000";       // constant for no YYYY

        /// <summary>
        /// Copies thirty-one entries from mapProjMembCodes into mapDestination under
        /// &lt;projektbest...&gt; keys. Fifteen are read through PRJMEMB_ constants and sixteen
        /// through literal &lt;porg_fakt...&gt; keys. The destination keys exist only as literals
        /// here, with no constants of their own, so any code that reads them must use exactly the
        /// same text. Every read passes 0 as the third argument to HashExt.GetStr, and its result
        /// goes straight to HashExt.SetAt, so a missing source key is handled by those helpers.
        /// </summary>
        public static void ProjMembCodesToBestallarCodes(Hashtable mapProjMembCodes, Hashtable mapDestination)
        {

            // Most destination keys mirror their source, e.g. the value under <porgtel2> is
            // written to <projektbesttel2>. The exceptions are PRJMEMB_FOR_EFTERNAMN
            // (<porgkontakt>), which lands under <projektbestkontaktperson>, and PRJMEMB_NOTE,
            // which lands under <projektbestant>.
            HashExt.SetAt(mapDestination, "<projektbestallare>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_FORETAG, 0));
            HashExt.SetAt(mapDestination, "<projektbestfn>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_FORNAMN, 0));
            HashExt.SetAt(mapDestination, "<projektbesten>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_EFTERNAMN, 0));
            HashExt.SetAt(mapDestination, "<projektbestkontaktperson>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_FOR_EFTERNAMN, 0));
            HashExt.SetAt(mapDestination, "<projektbestpostadr>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_POSTADRESS, 0));
            HashExt.SetAt(mapDestination, "<projektbestpostnr>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_POSTNR, 0));
            HashExt.SetAt(mapDestination, "<projektbestpostort>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_ORT, 0));
            HashExt.SetAt(mapDestination, "<projektbesttel>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_TEL, 0));
            HashExt.SetAt(mapDestination, "<projektbesttel2>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_TEL2, 0));
            HashExt.SetAt(mapDestination, "<projektbestmobil>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_MOBIL, 0));
            HashExt.SetAt(mapDestination, "<projektbestfax>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_FAX, 0));
            HashExt.SetAt(mapDestination, "<projektbestmail>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_EPOST, 0));
            HashExt.SetAt(mapDestination, "<projektbestorgnr>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_ORGNR, 0));
            HashExt.SetAt(mapDestination, "<projektbestlevnr>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_LEVNR, 0));
            HashExt.SetAt(mapDestination, "<projektbestant>", HashExt.GetStr(mapProjMembCodes, PRJMEMB_NOTE, 0));

            // This block and the next copy the same eight fakt fields from two parallel sets of
            // source keys. Each _db source key maps to a _db destination key and each plain one to
            // a plain one, e.g. <porg_faktort_db> goes to <projektbestfaktort_db> and
            // <porg_faktort> to <projektbestfaktort>, so the two sets never mix.
            HashExt.SetAt(mapDestination, "<projektbestfaktnamn_db>", HashExt.GetStr(mapProjMembCodes, "<porg_faktnamn_db>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktadress1_db>", HashExt.GetStr(mapProjMembCodes, "<porg_faktadress1_db>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktadress2_db>", HashExt.GetStr(mapProjMembCodes, "<porg_faktadress2_db>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktpostnr_db>", HashExt.GetStr(mapProjMembCodes, "<porg_faktpostnr_db>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktmail_db>", HashExt.GetStr(mapProjMembCodes, "<porg_faktmail_db>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktort_db>", HashExt.GetStr(mapProjMembCodes, "<porg_faktort_db>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktland_db>", HashExt.GetStr(mapProjMembCodes, "<porg_faktland_db>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktref_db>", HashExt.GetStr(mapProjMembCodes, "<porg_faktref_db>", 0));

            HashExt.SetAt(mapDestination, "<projektbestfaktnamn>", HashExt.GetStr(mapProjMembCodes, "<porg_faktnamn>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktadress1>", HashExt.GetStr(mapProjMembCodes, "<porg_faktadress1>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktadress2>", HashExt.GetStr(mapProjMembCodes, "<porg_faktadress2>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktpostnr>", HashExt.GetStr(mapProjMembCodes, "<porg_faktpostnr>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktmail>", HashExt.GetStr(mapProjMembCodes, "<porg_faktmail>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktort>", HashExt.GetStr(mapProjMembCodes, "<porg_faktort>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktland>", HashExt.GetStr(mapProjMembCodes, "<porg_faktland>", 0));
            HashExt.SetAt(mapDestination, "<projektbestfaktref>", HashExt.GetStr(mapProjMembCodes, "<porg_faktref>", 0));
        }
    }
}
