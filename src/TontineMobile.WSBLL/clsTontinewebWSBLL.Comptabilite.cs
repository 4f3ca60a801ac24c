/*
 * Read-only lookups for the accounting screens: types of accounting schemes, the lines of one
 * scheme, a single scheme type, chart-of-accounts entries by number prefix, and other cashiers of
 * an agency. Each method passes the caller's clsDonnee and the values in OE_PARAM to a
 * parameterized query through pvgExecuterRequeteDataSet, binding values by position. The order of
 * values in OE_PARAM must therefore match the order of the parameter-name array in each query.
 * pvgTableLabelSchemacomptable alone maps its first row to a clsSchemacomptable and returns an
 * error object when nothing matches.
 */
using System.Data;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion de la comptabilite : plan comptable, schemas comptables, caissiers
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Schemas comptables
        //------------------------------------------------------------------------------
        //Types de schema comptable : OE_PARAM = { AG_CODEAGENCE, OB_NOMOBJET, SL_LOGIN, TO_CODETYPEOPERATION }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSet3Operations(clsDonnee clsDonnee, clsObjetEnvoi voParam)
        {
            // Only positions 0, 1 and 3 of OE_PARAM are bound; position 2 (SL_LOGIN in the header)
            // is skipped. The array therefore needs at least four entries, or indexing OE_PARAM[3]
            // throws before any query runs.
            return clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT TS_CODETYPESCHEMACOMPTABLE, TS_LIBELLE, TS_PREFIXECOMPTE FROM TYPESCHEMACOMPTABLE " +
                "WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND OB_NOMOBJET = @OB_NOMOBJET AND TO_CODETYPEOPERATION = @TO_CODETYPEOPERATION ORDER BY TS_CODETYPESCHEMACOMPTABLE",
                new object[] { "@AG_CODEAGENCE", "@OB_NOMOBJET", "@TO_CODETYPEOPERATION" },
                new object[] { voParam.OE_PARAM[0], voParam.OE_PARAM[1], voParam.OE_PARAM[3] });
        }

        //------------------------------------------------------------------------------
        //Lignes du schema comptable : OE_PARAM = { AG_CODEAGENCE, OB_NOMOBJET, SC_SCHEMACOMPTABLECODE }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetSC_SCHEMACOMPTABLECODE(clsDonnee clsDonnee, clsObjetEnvoi voParam)
        {
            // OE_PARAM is bound whole, so its three values must come in this order: agency,
            // object, scheme code. Agency and object filter the joined TYPESCHEMACOMPTABLE row,
            // not the scheme line itself. Scheme lines come back in SC_NUMEROORDRE order.
            return clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT S.* FROM SCHEMACOMPTABLE S INNER JOIN TYPESCHEMACOMPTABLE T ON T.TS_CODETYPESCHEMACOMPTABLE = S.TS_CODETYPESCHEMACOMPTABLE " +
                "WHERE T.AG_CODEAGENCE = @AG_CODEAGENCE AND T.OB_NOMOBJET = @OB_NOMOBJET AND S.SC_SCHEMACOMPTABLECODE = @SC_SCHEMACOMPTABLECODE ORDER BY S.SC_NUMEROORDRE",
                new object[] { "@AG_CODEAGENCE", "@OB_NOMOBJET", "@SC_SCHEMACOMPTABLECODE" }, voParam.OE_PARAM);
        }

        //------------------------------------------------------------------------------
        //Type de schema comptable : OE_PARAM = { TS_CODETYPESCHEMACOMPTABLE }
        //------------------------------------------------------------------------------
        public clsSchemacomptable pvgTableLabelSchemacomptable(clsDonnee clsDonnee, clsObjetEnvoi OE)
        {
            // Only the first table of the returned DataSet holds this single SELECT.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT TS_CODETYPESCHEMACOMPTABLE, TS_LIBELLE, TS_PREFIXECOMPTE FROM TYPESCHEMACOMPTABLE WHERE TS_CODETYPESCHEMACOMPTABLE = @TS_CODETYPESCHEMACOMPTABLE",
                new object[] { "@TS_CODETYPESCHEMACOMPTABLE" }, OE.OE_PARAM).Tables[0];
            // An unknown type code is not an exception: the caller gets the error object built
            // from code WSB0001, with no language code.
            if (vlpTable.Rows.Count == 0) return pvpErreur<clsSchemacomptable>(clsDonnee, "", "WSB0001");
            // Only the first row is mapped, so if the code ever matched several rows, the rest
            // would be ignored.
            clsSchemacomptable clsSchemacomptable = pvpLigneVersObjet<clsSchemacomptable>(vlpTable.Rows[0]);
            // Marks the object as a success with "TRUE" and empty code and message, unlike the
            // mobile lookups, which pass WSB0010 and a message text.
            pvpResultat(clsSchemacomptable, "", "TRUE", "");
            // The same instance filled from the row is returned.
            return clsSchemacomptable;
        }
        #endregion

        #region Plan comptable et caissiers
        //------------------------------------------------------------------------------
        //Comptes dont le numero commence par PL_NUMCOMPTE : OE_PARAM = { PL_TYPECOMPTE (compte terminal), PL_NUMCOMPTE, PL_LETTRAGE }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetPlancomptable(clsDonnee clsDonnee, clsObjetEnvoi OE)
        {
            // The number is a prefix match: @PL_NUMCOMPTE || '%' makes "571" match "5711" or
            // "57100" but not "1571". An empty number matches every account of that type and
            // lettrage. A null number makes the concatenation null, so no row matches.
            return clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT PL_CODENUMCOMPTE, PL_NUMCOMPTE, PL_LIBELLE FROM PLANCOMPTABLE WHERE PL_TYPECOMPTE = @PL_TYPECOMPTE AND PL_NUMCOMPTE LIKE @PL_NUMCOMPTE || '%' " +
                "AND PL_LETTRAGE = @PL_LETTRAGE ORDER BY PL_NUMCOMPTE",
                new object[] { "@PL_TYPECOMPTE", "@PL_NUMCOMPTE", "@PL_LETTRAGE" }, OE.OE_PARAM);
        }

        //------------------------------------------------------------------------------
        //Caissiers de l'agence, journee ouverte ou non, autres que l'operateur : OE_PARAM = { AG_CODEAGENCE, OP_JOURNEEOUVERTE, OP_CODEOPERATEUR }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetPourComboOP_CAISSIERPassationFond(clsDonnee clsDonnee, clsObjetEnvoi voParam)
        {
            // Only operators flagged OP_CAISSIER = 'O' are listed, and the requesting operator is
            // excluded by the <> test. A null OP_CODEOPERATEUR makes that test null, so the combo
            // comes back empty.
            return clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT OP_CODEOPERATEUR, OP_NOMPRENOM FROM OPERATEUR WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND OP_CAISSIER = 'O' AND OP_JOURNEEOUVERTE = @OP_JOURNEEOUVERTE " +
                "AND OP_CODEOPERATEUR <> @OP_CODEOPERATEUR ORDER BY OP_NOMPRENOM",
                new object[] { "@AG_CODEAGENCE", "@OP_JOURNEEOUVERTE", "@OP_CODEOPERATEUR" }, voParam.OE_PARAM);
        }
        #endregion
    }
}
