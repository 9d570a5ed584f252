using System;

namespace GARLATOR
{
    /// <summary>
    /// Several values are shared by different constants, for example 12500 for PROJ_MEDLEM_DEBIT,
    /// DEBIT_FUNC and DEBIT_KTYP, and 1 for many event types. A value only has meaning together
    /// with the column or context it is compared in.
    /// </summary>
    public class KalDefs
    {
        //Notekörfunktioner
        public const int COMP_NOTE_FUNCTION = 8000;    //Notekörfunktion
        public const int COMP_ATTACHMENT = 8005;

        public const int INV_ATTACHMENT = 8100;

        //Special Func
        public const int KALENDER_FUNC = 15000;
        public const int MOBILE_FUNC = 15001;
        public const int WEBTID_FUNC = 15010;
        public const int PARTNERING_FUNC = 15011;
        public const int EGENKONTROLL_FUNC = 15012;

        public const int PROJ_MEDLEM_DEBIT = 12500;   //20080906

        /// <summary>
        /// 1600 is the base for the diary event types 1610 to 1614 below.
        /// </summary>
        public const int DAGBOK_FUNC = 1600;          //Dagbok     (ProjKtyp) 20080911
        public const int TILLVAL_FUNC = 12000;        //TillvalKtyp(ProjKtyp) 20080821
        public const int DEBIT_FUNC = 12500;          //Debit      (ProjKtyp) 20080908
        
        public const int EVENT_FUNC_MAIL = 6600;      //Funktion för E-post
        public const int EVENT_FUNC_LINK = 7000;      //Funktion för referens.

        public const int PROJ_MEDLEM_KTYP = 100;
        public const int PRJORG = 100;
        public const int PROJ_ANSVARIG_KTYP = 1000;
        public const int PROJ_KONTAKT_KTYP = 1001;
        public const int PROJ_ER_REF_KTYP = 1002;
        public const int PROJ_MAIL_SEND_KTYP = 1010;
        public const int PROJ_MAIL_REC_KTYP = 1011;
        /// <summary>
        /// This is one above TILLVAL_FUNC (12000), while DEBIT_KTYP equals DEBIT_FUNC.
        /// </summary>
        public const int TILLVAL_KTYP = 12001;        //Tilläggsarbeten (kassaflöden)
        public const int DEBIT_KTYP = 12500;          //Debitering (kassaflöden)
        public const int INKOP_LEV_KTYP = 2001;        //Inköp - Lev.lista
        public const int AVVRAPP_KTYP = 2101;

        public const int DOKUMENT_DOKREC_KTYP = 4001; //Dokument -> Mottagare

        /// <summary>
        /// Member functions sit in steps of 1000 and 100, and their kinds are one above, for
        /// example INKOP 2000 with kind 2001 and DOKUMENT 4000 with kind 4001.
        /// </summary>
        public const int PROJ_MEDLEM_FUNC = 1000;      //Projektmedlem   (PCS, Hyperlink)
        public const int PORG_MEMBDATA = 2;            //ProjektOrganisation (Organisationsregister)
        public const int PORG_BESTALLARE = 201;        //Beställare
        public const int PROJ_MEDLEM_INKOP = 2000;     //Inköp
        public const int PROJ_MEDLEM_AVVRAPP = 2100;   //Avvikelserapport
        public const int PROJ_MEDLEM_DOKUMENT = 4000;  //Dokument (Funktion) (Register)
        public const int INK_ANB_UTVARDERING = 4100;   //Anbudsutvärdering
        public const int PROJ_MEDLEM_TILLVAL = 12000;  //Tilläggsarbeten (Länk och Register)

        public const int EVENT_TYP_UPPGIFT = 1;        //Uppgift.
        public const int EVENT_TYP_ANTECKNING = 2;     //Anteckning.
        public const int EVENT_TYP_DAGBOK_UTSKRIFT = 1610;
        public const int EVENT_TYP_DAGBOK_MAIL = 1611;        
        public const int EVENT_TYP_DAGBOK_MAIL_SAVE = 1612;        
        public const int EVENT_TYP_DAGBOK_ANTECKNING = 1613;        
        public const int EVENT_TYP_DAGBOK_SKYDDSROND = 1614;        
        /// <summary>
        /// This has the same value as COMP_ATTACHMENT.
        /// </summary>
        public const int EVENT_TYP_ATTACHEMENT = 8005; //Attachemnt
        public const int EVENT_TYP_FAKTURA = 1;        //Faktura fil.

        public const int EVENT_TYP_UTGMAIL = 1;        //Utgående mail
        public const int EVENT_TYP_INKMAIL = 2;        //Inkommande mail
        public const int EVENT_TYP_LNK_AVVIKELSE = 4001;
        public const int EVENT_TYP_LNK_INKOP = 4002;
        public const int EVENT_TYP_LNK_DOKUMENT = 4003;
        
        /// <summary>
        /// These share values with other event types, so they must be read with the right event
        /// type column.
        /// </summary>
        public const int EVENT_TYP_KLAR_PROJ = 1;      //Classify projekt as finisehd
        public const int EVENT_TYP_READ_PRIV = 2;      //Notify projektet is locked.
        public const int EVENT_TYP_LOCK_STATUS = 0;    // this is for eventtyp column

        public const int EVENT_TYP_VIEW_DGB = 1;       //Skicka dagbok
        public const int EVENT_TYP_VIEW_T_K = 2;       //Skicka T och K
        public const int EVENT_TYP_VIEW_AVV_K = 3;     //Skicka avvikelserapport
        public const int EVENT_TYP_VIEW_AVS_K = 5;     //Skicka AvställningsRapport

        //Login form
        public const int EVENT_TYP_LOGIN = 4;          //Logged in through login form

        /// <summary>
        /// UNRESOLVED has value 0 and RESOLVED has value 2; 1 is taken by the project timer
        /// subtype.
        /// </summary>
        public const int EVENT_SUBTYP_UNRESOLVEDCXREF = 0;     //Subtype på anteckning
        public const int EVENT_SUBTYP_RESOLVEDCXREF = 2;       //Subtype på anteckning med referens till *projekt*.
        public const int EVENT_SUBTYP_TIMER_PROJEKT = 1;       //Räknare för projekt.
        public const int EVENT_SUBTYP_UNLOCK = 0;
        public const int EVENT_SUBTYP_LOCK = 1;

        public const int MOBILE_SKICKAT_PROJ = 1;      //Skickat från Projekt.
        public const int MOBILE_MOTTAGET_PROJ = 2;     //Mottaget i Projekt.

        //Om projekteringsuppgifter ska kopieras.
        public const int KE_NONE = 0;
        /// <summary>
        /// These values look like bit flags, 1 and 2, with KE_NONE as 0.
        /// </summary>
        public const int KE_ADD_DATE = 1;
        public const int KE_DONT_COPY_SOURCE = 2;

        //Planerings och Ordning.
        public const int PR_PROJ = 1;
    }
}
