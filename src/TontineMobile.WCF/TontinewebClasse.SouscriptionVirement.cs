/*
 * Validates a mobile request field by field and, when every check passes, runs a subscription
 * operation of clsTontinewebWSBLL inside a database transaction; pvgSouscriptionVirementDAV takes
 * ID_CLIENTSIG and AG_CODEAGENCESIG, pvgSouscriptionVirementTontine a client id or client code.
 * Both read OE_D and OE_X from the application settings into the class-level clsDonnee object,
 * then walk an if/else chain in which the first failing input returns a single clsResultat
 * carrying either a message looked up through pvgMobileSystemeException or fixed French text.
 * After the inputs pass, a working-day count for the agency and date must not come back as "0";
 * then the transaction opens and the licence and token are checked before the data-layer call. A
 * finally block ends that transaction according to whether the first result reads "FALSE", and
 * every exit from inside the try passes through it.
 */
namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Returns exactly one clsResultat, describing either the first rejected input or the
        /// outcome of clsTontinewebWSBLL.pvgSouscriptionVirementDAV. Checks run in a fixed order:
        /// APK version, language, MAC address, agency, ID_CLIENTSIG, AG_CODEAGENCESIG, date
        /// presence and format, then the working-day lookup, then operation type, login, password,
        /// session key, token and saver id. A request missing both the language and the login is
        /// therefore answered with the language error, and one on a date with no working-day record
        /// never has its credential fields examined.
        /// </summary>
        public TontineMobile.BOJ.clsResultat pvgSouscriptionVirementDAV(string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string ID_CLIENTSIG, string AG_CODEAGENCESIG, string SO_CODESOUSCRIPTION, string DATEJOURNEE, string TYPEOPERATION, string TK_TOKEN, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE)
        {
            //'----DECLARATION DES VARIABLES---'
            TontineMobile.BOJ.clsObjetRetour clsObjetRetour = new TontineMobile.BOJ.clsObjetRetour();
            // A fresh clsObjetEnvoi is built on each call and carries parameters into the
            // data-layer calls: OE_D and OE_X here, OE_A and OE_J for the working-day count,
            // OE_PARAM for the saver lookup. The clsObjetRetour above is read only in the finally
            // block, where its OR_BOOLEEN flag decides how the transaction ends.
            TontineMobile.BOJ.clsObjetEnvoi clsObjetEnvoi = new TontineMobile.BOJ.clsObjetEnvoi();

            //'--------INITIALISATION DES BASES DE DONNEES-------------'

            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            // These assignments to the class-level clsDonnee object come before every branch; each
            // branch below sets vogCleCryptage again to the same OE_D value, so it equals OE_D
            // whichever path runs.
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            // Every exit returns LT_Resultat[0]. Early branches add the single L_Resultat object,
            // so element 0 is that object; on the success path the whole list is replaced by the
            // data-layer result, and element 0 is whatever that call put first.
            System.Collections.Generic.List<TontineMobile.BOJ.clsResultat> LT_Resultat = new System.Collections.Generic.List<TontineMobile.BOJ.clsResultat>();
            TontineMobile.BOJ.clsResultat L_Resultat = new TontineMobile.BOJ.clsResultat();
            // Message lists come back from pvgMobileSystemeException or pvgValidationdelaLicence,
            // and only their first entry is read, through index 0.
            System.Collections.Generic.List<TontineMobile.BOJ.clsMiccomptewebResultat> LT_Message = new System.Collections.Generic.List<TontineMobile.BOJ.clsMiccomptewebResultat>();
            //'*----blocage de l'apk ------*'

            TontineMobile.WSBLL.clsJourneetravailWSBLL clsJourneetravailWSBLL;
            // Only the emptiness of SL_VERSIONAPK is tested, so any non-empty version string
            // passes. Code MSB0001 is looked up in the caller's language with the fixed second
            // argument "01", which every message lookup in this file also uses.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // The lookup returns a list of clsMiccomptewebResultat; its first entry's code,
                // result flag and text are copied onto L_Resultat so the caller receives them as a
                // clsResultat.
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }


            //'*-----Langue obligatoire----*'

            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // LG_CODELANGUE is still passed to the lookup as the language, even though it is
                // empty in this branch.
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }


            //'*-----OS_MACADRESSE----*'

            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // The MAC address is required this early because the licence check inside the
                // transaction passes OS_MACADRESSE to pvgValidationdelaLicence.
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }


            //'*----Champs agence obligatoire---*'

            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // MSB0074 supplies only the code and result flag here, and SL_MESSAGE is
                // overwritten with fixed French text. The ID_CLIENTSIG and AG_CODEAGENCESIG
                // branches below reuse MSB0074 in the same way, so the three cases share one
                // SL_CODEMESSAGE and differ only in their text.
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = "L\'agence est obligatoire !!!";
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }
            else if (string.IsNullOrEmpty(ID_CLIENTSIG))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = "Le code sig est obligatoire !!!";
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }
            else if (string.IsNullOrEmpty(AG_CODEAGENCESIG))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = "Le code de l\'agence sig est obligatoire !!!";
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }
            else if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // MSB0014 reports a missing date; this test comes before the format test, so
                // pvgTestSiDate1 never receives a null or empty string.
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }

            //'------Date format obligatoire------'

            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // pvgTestSiDate1 has to accept DATEJOURNEE before DateTime.Parse in the next
                // branch is reached; a string it rejects is answered with MSB0015 instead of
                // reaching the parse.
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }

            //'-------JOURNEE DE TRAVAIL-------'

            else
            {
                clsJourneetravailWSBLL = new TontineMobile.WSBLL.clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                // DateTime.Parse follows the server's current culture and runs outside the try
                // block further down, so an exception it raises is not turned into a clsResultat
                // by this method's catch clauses.
                clsObjetEnvoi.OE_J = System.DateTime.Parse(DATEJOURNEE);
                // pvgValeurScalaireRequeteCount2 reads the agency in OE_A and the date in OE_J and
                // returns its scalar as a string; only the exact text "0" is treated as no working
                // day and answered with GNE0076. This query runs before the credential fields are
                // checked and outside any transaction.
                if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                //'*-----TYPEOPERATION-----*'

                //'*-----TYPEOPERATION-----*'
                else if (TYPEOPERATION != "01" && TYPEOPERATION != "02")
                {
                    // Only "01" and "02" pass. A null or empty TYPEOPERATION also differs from
                    // both, so it lands here too: for example "" fails both comparisons and gets
                    // this fixed text with code "00" and no message lookup.
                    L_Resultat.SL_RESULTAT = "FALSE";
                    L_Resultat.SL_MESSAGE = "Le type opération n\'est pas correct !!!";
                    L_Resultat.SL_CODEMESSAGE = "00";
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }


                //'*-----TYPEOPERATION-----*'

                else if (string.IsNullOrEmpty(TYPEOPERATION))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                //'*-----TYPEOPERATION-----*'
                else if (string.IsNullOrEmpty(TYPEOPERATION))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                //'*----Login obligatoire------*'

                else if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    // Login, password and session key, answered with MSB0003, MSB0004 and MSB0005
                    // respectively, are only tested for emptiness in this method and are not
                    // passed to any later call.
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }


                //'*---Mot de passe obligatoire---*'

                else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                //'*----Clé de session obligatoiore---*'

                else if (string.IsNullOrEmpty(SL_CLESESSION))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }


                //'*----champs Token obligatoire---*'

                else if (string.IsNullOrEmpty(TK_TOKEN))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    // Unlike most earlier branches, an empty token or an empty saver id produces
                    // fixed French text with code "00" and no message lookup, so these texts stay
                    // in French whatever LG_CODELANGUE asks for.
                    L_Resultat.SL_CODEMESSAGE = "00";
                    L_Resultat.SL_RESULTAT = "FALSE";
                    L_Resultat.SL_MESSAGE = "Token invalide !!!";
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }


                //'*----champs Identifiant épargnant obligatoire---*'

                else if (string.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    L_Resultat.SL_CODEMESSAGE = "00";
                    L_Resultat.SL_RESULTAT = "FALSE";
                    L_Resultat.SL_MESSAGE = "Le code de l\'épargnant est obligatoire !!!";
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                else
                {
                    //'---Transaction SQL----'

                    try
                    {
                        // The transaction opens only after every input check has passed, so the
                        // earlier returns leave no transaction open. From here on every exit,
                        // including the returns inside this try, runs the finally block that ends
                        // it.
                        clsDonnee.pvgDemarrerTransaction();
                        TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();


                        //'*----VALIDATION DE LA LICENCE------*'

                        LT_Message = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                        // A licence failure returns from inside the try; because L_Resultat,
                        // holding "FALSE", is then element 0 of LT_Resultat, the finally block
                        // takes its failure branch before the value reaches the caller.
                        if (LT_Message[0].SL_RESULTAT == "FALSE")
                        {
                            L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                            L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                            L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                            LT_Resultat.Add(L_Resultat);
                            return LT_Resultat[0];
                        }


                        //'*-----FIN VALIDATION DE LA LICENCE---*'
                        //'*------DEMANDE TOKEN ------*'

                        TontineMobile.BOJ.clsHttoken R_token = new TontineMobile.BOJ.clsHttoken();

                        //'*----Vérification du token-----*'
                        R_token = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, AG_CODEAGENCE, TK_TOKEN, "03", EJ_IDEPARGNANTJOURNALIER, "2");
                        // pvgDemandeToken receives the agency, the token and the saver id together
                        // with the fixed arguments "03" and "2", the same as in the tontine
                        // operation below. A FALSE flag on the returned clsHttoken is copied out
                        // and returned in the same way as a licence failure.
                        if (R_token.SL_RESULTAT == "FALSE")
                        {
                            L_Resultat.SL_CODEMESSAGE = R_token.SL_CODEMESSAGE;
                            L_Resultat.SL_RESULTAT = R_token.SL_RESULTAT;
                            L_Resultat.SL_MESSAGE = R_token.SL_MESSAGE;
                            LT_Resultat.Add(L_Resultat);
                            return LT_Resultat[0];
                        }

                        //'-----RECUPERATION DE L ID CLIENT------'
                        string L_IDCLIENT = "";
                        System.Data.DataSet DS_EJ = new System.Data.DataSet();
                        // OE_PARAM is replaced with the agency and saver id for this lookup; the
                        // loop keeps the CO_CODECOMPTE of the last row, and L_IDCLIENT stays ""
                        // when the first table has no rows.
                        clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER as string };
                        DS_EJ = clsTontinewebWSBLL.pvgChargerDansDataSetEPARGNANTJOURNALIERSelonId(clsDonnee, clsObjetEnvoi);
                        foreach (System.Data.DataRow L_Ligne in DS_EJ.Tables[0].Rows)
                        {
                            L_IDCLIENT = L_Ligne["CO_CODECOMPTE"].ToString();
                        }

                        //'-----END RECUPERATION DE L ID CLIENT------'
                        //'*----Execution de la sp sql----*'
                        LT_Resultat = clsTontinewebWSBLL.pvgSouscriptionVirementDAV(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, ID_CLIENTSIG, AG_CODEAGENCESIG, SO_CODESOUSCRIPTION, DATEJOURNEE, TYPEOPERATION);
                    }
                    catch (System.Data.SqlClient.SqlException Ex_SQL)
                    {
                        // When any call in the try throws, LT_Resultat has not yet been replaced
                        // by the data-layer result, so adding L_Resultat here makes it element 0
                        // and the caller receives the exception text with code "00". SqlException
                        // is listed first because a general Exception clause placed before it
                        // would catch it.
                        L_Resultat.SL_CODEMESSAGE = "00";
                        L_Resultat.SL_RESULTAT = "FALSE";
                        L_Resultat.SL_MESSAGE = Ex_SQL.Message;
                        LT_Resultat.Add(L_Resultat);
                    }
                    catch (System.Exception ex)
                    {
                        // Every other exception type is converted in the same way, with its own
                        // Message as the text.
                        L_Resultat.SL_CODEMESSAGE = "00";
                        L_Resultat.SL_RESULTAT = "FALSE";
                        L_Resultat.SL_MESSAGE = ex.Message;
                        LT_Resultat.Add(L_Resultat);
                    }
                    finally
                    {
                        //'*---- Rollback de la transaction----*'
                        if (LT_Resultat[0].SL_RESULTAT == "FALSE")
                        {
                            // A first result reading "FALSE", whether it comes from a check above,
                            // an exception or the data-layer call, clears the OR_BOOLEEN flag
                            // through SetValue(false).
                            clsObjetRetour.SetValue(false);
                        }
                        // pvgTerminerTransaction receives the negated OR_BOOLEEN, so after
                        // SetValue(false) it is called with true; when the first result is not
                        // "FALSE" the flag is left as the new clsObjetRetour set it.
                        clsDonnee.pvgTerminerTransaction(! clsObjetRetour.OR_BOOLEEN);
                    }
                    // Runs after the finally block; element 0 is the data-layer result on success,
                    // or L_Resultat when a check inside the try or a catch clause filled it.
                    return LT_Resultat[0];
                }
            }

            //'-------FIN JRNEE DE TRAVAIL-------'
        }

        /// <summary>
        /// Follows the same validation, working-day and transaction pattern as
        /// pvgSouscriptionVirementDAV, but identifies the client either by CL_IDCLIENT (type "02")
        /// or by CL_CODECLIENT (type "01"). For type "01" the code is resolved to an id inside the
        /// transaction before clsTontinewebWSBLL.pvgSouscriptionVirementTontine runs. TYPEOPERATION
        /// is validated right after the working-day lookup and the client field it needs is checked
        /// next, all before login, password, session key, token and saver id.
        /// </summary>
        public TontineMobile.BOJ.clsResultat pvgSouscriptionVirementTontine(string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string CL_IDCLIENT, string CL_CODECLIENT, string SO_CODESOUSCRIPTION, string DATEJOURNEE, string TYPEOPERATION, string TK_TOKEN, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE)
        {
            //'----DECLARATION DES VARIABLES---'
            TontineMobile.BOJ.clsObjetRetour clsObjetRetour = new TontineMobile.BOJ.clsObjetRetour();
            TontineMobile.BOJ.clsObjetEnvoi clsObjetEnvoi = new TontineMobile.BOJ.clsObjetEnvoi();

            //'--------INITIALISATION DES BASES DE DONNEES-------------'

            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            System.Collections.Generic.List<TontineMobile.BOJ.clsResultat> LT_Resultat = new System.Collections.Generic.List<TontineMobile.BOJ.clsResultat>();
            TontineMobile.BOJ.clsResultat L_Resultat = new TontineMobile.BOJ.clsResultat();
            System.Collections.Generic.List<TontineMobile.BOJ.clsMiccomptewebResultat> LT_Message = new System.Collections.Generic.List<TontineMobile.BOJ.clsMiccomptewebResultat>();
            //'*----blocage de l'apk ------*'

            TontineMobile.WSBLL.clsJourneetravailWSBLL clsJourneetravailWSBLL;
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }


            //'*-----Langue obligatoire----*'

            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }


            //'*-----OS_MACADRESSE----*'

            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }


            //'*----Champs agence obligatoire---*'

            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                // As in the DAV operation, the agency error keeps the MSB0074 code but replaces
                // its text; the client id and client code errors further down reuse the same code
                // with their own texts.
                L_Resultat.SL_MESSAGE = "L\'agence est obligatoire !!!";
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }


            //'------Date OBLIGATOIRE------'

            else if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // This variant has no SIG fields, so the date checks follow the agency check
                // directly.
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }

            //'------Date format obligatoire------'

            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                LT_Resultat.Add(L_Resultat);
                return LT_Resultat[0];
            }

            //'-------JOURNEE DE TRAVAIL-------'

            else
            {
                clsJourneetravailWSBLL = new TontineMobile.WSBLL.clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                // The parse and the working-day count run outside the try block, as in the DAV
                // operation, so their exceptions are not converted into a clsResultat here.
                clsObjetEnvoi.OE_J = System.DateTime.Parse(DATEJOURNEE);
                if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                //'*-----TYPEOPERATION-----*'

                else if (string.IsNullOrEmpty(TYPEOPERATION))
                {
                    // Here the empty test comes before the "01"/"02" test, so a null or empty
                    // TYPEOPERATION gets the looked-up MSB0006 message rather than the fixed text
                    // the DAV operation returns for it.
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }


                //'*-----TYPEOPERATION-----*'
                else if (TYPEOPERATION != "01" && TYPEOPERATION != "02")
                {
                    // Reached for any other non-empty value, such as "03", with fixed text and
                    // code "00".
                    L_Resultat.SL_RESULTAT = "FALSE";
                    L_Resultat.SL_MESSAGE = "Le type opération n\'est pas correct !!!";
                    L_Resultat.SL_CODEMESSAGE = "00";
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                //'*-----CL_ID-----*'

                else if (string.IsNullOrEmpty(CL_IDCLIENT) && TYPEOPERATION == "02")
                {
                    // Which client field is required depends on the type: "02" needs CL_IDCLIENT
                    // and ignores the code, while "01" needs CL_CODECLIENT. For example
                    // TYPEOPERATION "02" with CL_IDCLIENT "" stops here even when a client code
                    // was sent.
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = "L\'id du client est obligatoire !!!";
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                // '*-----CL_CODE----*'
                else if (string.IsNullOrEmpty(CL_CODECLIENT) && TYPEOPERATION == "01")
                {
                    // With "01", an empty CL_CODECLIENT stops here; CL_IDCLIENT may be empty
                    // because it is looked up from the code later.
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                    L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                    L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                    L_Resultat.SL_MESSAGE = "Le code du client est obligatoire !!!";
                    LT_Resultat.Add(L_Resultat);
                    return LT_Resultat[0];
                }

                else
                {
                    // An all-digit client code is padded to eight digits by passing through
                    // Double.Parse and the custom format {0:00000000}: "4521" becomes 4521 and
                    // then "00004521". A code longer than eight digits keeps its length, because
                    // the format only adds leading zeros, and a code containing any non-digit is
                    // left unchanged. This runs for both operation types, though only "01" uses
                    // the code afterwards.
                    if (TontineMobile.WSTOOLS.clsChaineCaractere.ClasseChaineCaractere.isDigit(CL_CODECLIENT))
                        CL_CODECLIENT = System.String.Format("{0:00000000}", System.Double.Parse(CL_CODECLIENT));

                    //'-----END VERIFICATION----'
                    //'*-----TYPEOPERATION-----*'

                    if (string.IsNullOrEmpty(TYPEOPERATION))
                    {
                        TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                        L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                        L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                        L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                        LT_Resultat.Add(L_Resultat);
                        return LT_Resultat[0];
                    }


                    //'*----Login obligatoire------*'

                    else if (string.IsNullOrEmpty(SL_LOGIN))
                    {
                        // Login, password and session key are again only tested for emptiness,
                        // with codes MSB0003, MSB0004 and MSB0005.
                        TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                        L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                        L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                        L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                        LT_Resultat.Add(L_Resultat);
                        return LT_Resultat[0];
                    }


                    //'*---Mot de passe obligatoire---*'

                    else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                    {
                        TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                        L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                        L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                        L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                        LT_Resultat.Add(L_Resultat);
                        return LT_Resultat[0];
                    }

                    //'*----Clé de session obligatoiore---*'

                    else if (string.IsNullOrEmpty(SL_CLESESSION))
                    {
                        TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        LT_Message = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                        L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                        L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                        L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                        LT_Resultat.Add(L_Resultat);
                        return LT_Resultat[0];
                    }


                    //'*----champs Token obligatoire---*'

                    else if (string.IsNullOrEmpty(TK_TOKEN))
                    {
                        TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        // Token and saver id errors use fixed French text with code "00" here too,
                        // without a message lookup.
                        L_Resultat.SL_CODEMESSAGE = "00";
                        L_Resultat.SL_RESULTAT = "FALSE";
                        L_Resultat.SL_MESSAGE = "Token invalide !!!";
                        LT_Resultat.Add(L_Resultat);
                        return LT_Resultat[0];
                    }


                    //'*----champs Identifiant épargnant obligatoire---*'

                    else if (string.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
                    {
                        TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        L_Resultat.SL_CODEMESSAGE = "00";
                        L_Resultat.SL_RESULTAT = "FALSE";
                        L_Resultat.SL_MESSAGE = "Le code de l\'épargnant est obligatoire !!!";
                        LT_Resultat.Add(L_Resultat);
                        return LT_Resultat[0];
                    }

                    else
                    {
                        //'---Transaction SQL----'

                        try
                        {
                            // As in the DAV operation, the transaction starts only once all input
                            // checks have passed, and the finally block below ends it on every
                            // exit from the try.
                            clsDonnee.pvgDemarrerTransaction();
                            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();


                            //'*----VALIDATION DE LA LICENCE------*'

                            LT_Message = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                            // A licence failure returns from inside the try; the finally block
                            // still runs and, with L_Resultat holding "FALSE" as element 0, takes
                            // its failure branch.
                            if (LT_Message[0].SL_RESULTAT == "FALSE")
                            {
                                L_Resultat.SL_CODEMESSAGE = LT_Message[0].SL_CODEMESSAGE;
                                L_Resultat.SL_RESULTAT = LT_Message[0].SL_RESULTAT;
                                L_Resultat.SL_MESSAGE = LT_Message[0].SL_MESSAGE;
                                LT_Resultat.Add(L_Resultat);
                                return LT_Resultat[0];
                            }


                            //'*-----FIN VALIDATION DE LA LICENCE---*'
                            //'*------DEMANDE TOKEN ------*'

                            TontineMobile.BOJ.clsHttoken R_token = new TontineMobile.BOJ.clsHttoken();

                            //'*----Vérification du token-----*'
                            R_token = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, AG_CODEAGENCE, TK_TOKEN, "03", EJ_IDEPARGNANTJOURNALIER, "2");
                            // The token check uses the same fixed arguments as the DAV operation,
                            // with the agency, the token and the saver id.
                            if (R_token.SL_RESULTAT == "FALSE")
                            {
                                L_Resultat.SL_CODEMESSAGE = R_token.SL_CODEMESSAGE;
                                L_Resultat.SL_RESULTAT = R_token.SL_RESULTAT;
                                L_Resultat.SL_MESSAGE = R_token.SL_MESSAGE;
                                LT_Resultat.Add(L_Resultat);
                                return LT_Resultat[0];
                            }




                            //'-----Vérification du client sig et du client opération

                            if (TYPEOPERATION == "01")
                            {
                                // For type "01", the padded code and the agency select the client;
                                // the loop assigns CL_IDCLIENT from every row, so the last row
                                // wins. If the first table has no rows, CL_IDCLIENT keeps whatever
                                // the caller sent, which for "01" may be empty.
                                System.Data.DataSet DS = new System.Data.DataSet();
                                clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, CL_CODECLIENT as string };
                                DS = clsTontinewebWSBLL.pvgChargerDansDataSetMICCLIENT(clsDonnee, clsObjetEnvoi);
                                foreach (System.Data.DataRow DR_Resultat in DS.Tables[0].Rows)
                                {
                                    CL_IDCLIENT = DR_Resultat["CL_IDCLIENT"].ToString();
                                }
                                if (string.IsNullOrEmpty(CL_IDCLIENT))
                                {
                                    // An empty id after the lookup returns "Client inexistant"
                                    // from inside the try, so the finally block sees a FALSE first
                                    // result. Type "02" skips the lookup and passes the caller's
                                    // CL_IDCLIENT on unchanged, as checked above.
                                    L_Resultat.SL_CODEMESSAGE = "00";
                                    L_Resultat.SL_RESULTAT = "FALSE";
                                    L_Resultat.SL_MESSAGE = "Client inexistant !!!";
                                    LT_Resultat.Add(L_Resultat);
                                    return LT_Resultat[0];
                                }
                            }

                            //'*----Execution de la sp sql----*'
                            LT_Resultat = clsTontinewebWSBLL.pvgSouscriptionVirementTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, CL_IDCLIENT, SO_CODESOUSCRIPTION, DATEJOURNEE, TYPEOPERATION);


                        }
                        catch (System.Data.SqlClient.SqlException Ex_SQL)
                        {
                            // Same conversion as in the DAV operation: LT_Resultat is still the
                            // locally built list when a call throws, so L_Resultat becomes element
                            // 0 with code "00" and the exception text.
                            L_Resultat.SL_CODEMESSAGE = "00";
                            L_Resultat.SL_RESULTAT = "FALSE";
                            L_Resultat.SL_MESSAGE = Ex_SQL.Message;
                            LT_Resultat.Add(L_Resultat);
                        }
                        catch (System.Exception ex)
                        {
                            // Any other exception type is reported with its own Message in the
                            // same way.
                            L_Resultat.SL_CODEMESSAGE = "00";
                            L_Resultat.SL_RESULTAT = "FALSE";
                            L_Resultat.SL_MESSAGE = ex.Message;
                            LT_Resultat.Add(L_Resultat);
                        }
                        finally
                        {
                            //'*---- Rollback de la transaction----*'
                            if (LT_Resultat[0].SL_RESULTAT == "FALSE")
                            {
                                // A FALSE first result, from the client lookup, the licence, the
                                // token, an exception or the data layer, clears OR_BOOLEEN before
                                // the transaction is ended.
                                clsObjetRetour.SetValue(false);
                            }
                            // The negated flag goes to pvgTerminerTransaction exactly as in the
                            // DAV operation.
                            clsDonnee.pvgTerminerTransaction(! clsObjetRetour.OR_BOOLEEN);
                        }
                        // Returns element 0 after the finally block has ended the transaction.
                        return LT_Resultat[0];
                    }
                }
            }

            //'-------FIN JRNEE DE TRAVAIL-------'
        }
    }
}
