/*
 * Holds one examinee's health-check measurements and turns them into graded display rows. Each
 * analyte property writes its value into a fixed slot of a 28-entry KensaResultModel list and
 * marks that slot enabled. ImportModel fills those slots from stored models, then CheckTypeValue
 * caches a result band and a 0–9 position within that band for each slot. Grading uses the fixed
 * thresholds coded here when _isLifeStyleCategory is true; otherwise it mostly uses each slot's
 * own HighStandard and LowStandard through HighLowCheckTypeValue. The category getters walk the
 * slots in list order and turn each enabled match into a ResultListItem, while ExportModel hands
 * the enabled slots back stamped with the QR code.
 */
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace moustique
{
	/// <summary>
	/// Three pieces of state must stay in step: a private field per analyte, the slot at the
	/// matching index of _kensaResults, and the cached kensaResultTypes and
	/// kensaResultTypePercentages arrays. A property setter updates the field and the slot
	/// together. The cache is rebuilt only at the end of ImportModel, so values set later through
	/// properties or GetTypeValue do not show in GetKensaValueTypePath or GetPercent until another
	/// import runs.
	/// </summary>
	public class MstqHealthCheckResultContents
	{
		#region Property

		#region Height, Weight
		/// <summary>
		/// Height is taken in centimetres: the BMI formula divides it by 100 to get metres before
		/// squaring.
		/// </summary>
		private double _height;
		public double Height
		{
			get { return _height; }
			set
			{
				_height = value;
				// STDW and BMI are derived only once the other measure is positive, so the order
				// of setting Height and Weight does not matter. Example: Height 170, then Weight
				// 65, gives STDW = 170 × 170 × 0.0022 = 63.58 and BMI = 65 ÷ (1.7 × 1.7) ≈ 22.49.
				// Both assignments go through the STDW and BMI setters, which also enable slots 26
				// and 27.
				if (_weight > 0)
				{
					STDW = _height * _height * 0.0022;
					BMI = _weight / ((_height / 100) * (_height / 100));
				}
			}
		}

		private double _weight;
		public double Weight
		{
			get { return _weight; }
			set
			{
				_weight = value;
				// Mirrors the Height setter, so Weight-then-Height gives the same STDW and BMI as
				// Height-then-Weight; until a height is stored, setting Weight leaves the derived
				// values untouched.
				if (_height > 0)
				{
					STDW = _height * _height * 0.0022;
					BMI = _weight / ((_height / 100) * (_height / 100));
				}
			}
		}

		/// <summary>
		/// Selects the grading rule set. When true, most *CheckTypeValue methods apply the fixed
		/// thresholds written in this class, and ConvertModelToListItem reads the band from the
		/// cache. When false, they compare against the slot's HighStandard and LowStandard. It must
		/// be set before ImportModel, because the cache is computed at the end of the import.
		/// BPCheckTypeValue and the combined glucose/HbA1c branch of HbA1CCheckTypeValue never read
		/// it.
		/// </summary>
		public bool _isLifeStyleCategory = false;
		#endregion

		#region Result ContentKensa
		/// <summary>
		/// Each backing field holds the value last assigned through its property, and the getters
		/// read these fields rather than the slot's ResultValue. That is why ImportModel calls the
		/// property after replacing a slot: replacing the slot alone would leave the field, and
		/// every grading method that reads it, on the old value.
		/// </summary>
		private double _tp;
		private double _alb;
		private double _ast;
		private double _alt;
		private double _ggtp;
		private double _tch;
		private double _tg;
		private double _hdl;
		private double _ldl;
        private double _unbun;
		private double _creatinine;
		private double _uricAcid;
		private double _bs;
		private double _hba1c;
        private double _hbsag;
        private double _hcvab;
		private double _tpab;
        private double _hivagab;
        private double _afp;
        private double _cea;
        private double _psa;
		private double _ca19_9;
		private double _ca125;
		private double _ca15_3;
		private double _hbp;
		private double _lbp;
		private double _stdWeight;
		private double _bmi;

		/// <summary>
		/// Slots are addressed by literal index in the property setters, ImportModel, every check
		/// method and the kind-to-index switches, and ResultId starts equal to the index, so
		/// reordering or inserting entries breaks all of them. A slot becomes enabled through its
		/// property setter, and only enabled slots are exported or listed. ImportModel may replace
		/// these objects and append extra entries after index 27; GetEnableResults, ExportModel and
		/// the fallback branch of GetTypeValue reach the appended entries.
		/// </summary>
		readonly List<KensaResultModel> _kensaResults = new List<KensaResultModel>
		{
            new KensaResultModel{ResultId = 0 , ItemCode = Resources.Msg_TotalProtein , Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 1 , ItemCode = Resources.Msg_Albumin , Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 2 , ItemCode = Resources.Msg_GOTAST , Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 3 , ItemCode = Resources.Msg_GPTALT, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 4 , ItemCode = Resources.Msg_GammaGTP, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 5 , ItemCode = Resources.Msg_TotalCholesterol, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 6 , ItemCode = Resources.Msg_Triglyceride , Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 7 , ItemCode = Resources.Msg_HDLCholesterol, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 8 , ItemCode = Resources.Msg_LDLCholesterol, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 9 , ItemCode = Resources.Msg_BloodUreaNitrogen, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 10 , ItemCode = Resources.Msg_Creatinine, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 11 , ItemCode = Resources.Msg_UricAcid, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 12 , ItemCode = Resources.Msg_Glucose, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 13 , ItemCode = Resources.Msg_HbA1c, Unit = Resources.GramParDecilittle},
            new KensaResultModel{ResultId = 14 , ItemCode = Resources.Msg_HBsAg, Unit = Resources.IUnitParMiliLittle},
            new KensaResultModel{ResultId = 15 , ItemCode = Resources.Msg_HCVAb, Unit = Resources.CutOffIndex},
            new KensaResultModel{ResultId = 16 , ItemCode = Resources.Msg_TPAb, Unit = Resources.CutOffIndex},
            new KensaResultModel{ResultId = 17 , ItemCode = Resources.Msg_HIVAgAb, Unit = Resources.CutOffIndex},
            new KensaResultModel{ResultId = 18 , ItemCode = Resources.Msg_AFP, Unit = Resources.NanogramParMiliLittle},
            new KensaResultModel{ResultId = 19 , ItemCode = Resources.Msg_CEA, Unit = Resources.NanogramParMiliLittle},
            new KensaResultModel{ResultId = 20 , ItemCode = Resources.Msg_PSA, Unit = Resources.NanogramParMiliLittle},
            new KensaResultModel{ResultId = 21 , ItemCode = Resources.Msg_CA19_9, Unit = Resources.UnitParMiliLittle},
            new KensaResultModel{ResultId = 22 , ItemCode = Resources.Msg_CA125, Unit = Resources.UnitParMiliLittle},
            new KensaResultModel{ResultId = 23 , ItemCode = Resources.Msg_CA15_3, Unit = Resources.UnitParMiliLittle},
            new KensaResultModel{ResultId = 24 , ItemCode = Resources.Msg_HBP, Unit = Resources.MiliMiliHG},
            new KensaResultModel{ResultId = 25 , ItemCode = Resources.Msg_LBP, Unit = Resources.MiliMiliHG},
            new KensaResultModel{ResultId = 26 , ItemCode = Resources.Msg_StdWeight, Unit = Resources.Kilogram},
            new KensaResultModel{ResultId = 27 , ItemCode = Resources.Msg_BMI, Unit = string.Empty}
		};
		#endregion

		#endregion

		#region Cache Information
		public DateTime InputDate { get; set; }

		/// <summary>
		/// One band per slot, indexed like _kensaResults. CheckTypeValue creates it with 28 entries
		/// and assigns indices 0–25. It stays null until an import with at least one item finishes
		/// or a caller assigns it. GetKensaValueTypePath, ConvertModelToListItem in lifestyle mode
		/// and every switch-based percentage method index into it.
		/// </summary>
		public CommonDef.KensaResultType[] kensaResultTypes { get; set; }

		/// <summary>
		/// Position within the band for each slot, a whole number from 0 to 9 stored as double. It
		/// is built right after kensaResultTypes and read through GetPercent.
		/// </summary>
		public double[] kensaResultTypePercentages { get; set; }

		/// <summary>
		/// Sex 0 selects the first creatinine branch, commented as male, and the first marker set
		/// in GetTumor3Contents and GetTumor4Contents; any other value takes the other branch. It
		/// is also copied into each row's KensaInfo.
		/// </summary>
		public int Sex { get; set; }

		/// <summary>
		/// ExportModel returns nothing while this is null or empty. ImportModel overwrites it with
		/// each imported item's QRcode, so the last item's code wins.
		/// </summary>
		public string QRcode { get; set; }
		#endregion

		#region Result Values
		/// <summary>
		/// Every analyte property from here through BMI follows one pattern: the setter stores the
		/// value, copies it into the slot with the same index (0 here), and enables that slot.
		/// Nothing in this class disables a slot again, so even assigning 0 makes the analyte
		/// exportable and listable. The cached band is not recomputed.
		/// </summary>
		public double TP
		{
			get { return _tp; }
			set
			{
				_tp = value;
				_kensaResults[0].ResultValue = value;
				_kensaResults[0].IsEnable = true;
			}
		}

		public double ALB
		{
			get { return _alb; }
			set
			{
				_alb = value;
				_kensaResults[1].ResultValue = value;
				_kensaResults[1].IsEnable = true;
			}
		}

		public double AST
		{
			get { return _ast; }
			set
			{
				_ast = value;
				_kensaResults[2].ResultValue = value;
				_kensaResults[2].IsEnable = true;
			}
		}

		public double ALT
		{
			get { return _alt; }
			set
			{
				_alt = value;
				_kensaResults[3].ResultValue = value;
				_kensaResults[3].IsEnable = true;
			}
		}

		public double gGTP
		{
			get { return _ggtp; }
			set
			{
				_ggtp = value;
				_kensaResults[4].ResultValue = value;
				_kensaResults[4].IsEnable = true;
			}
		}

		public double TCH
		{
			get { return _tch; }
			set
			{
				_tch = value;
				_kensaResults[5].ResultValue = value;
				_kensaResults[5].IsEnable = true;
			}
		}

		public double TG
		{
			get { return _tg; }
			set
			{
				_tg = value;
				_kensaResults[6].ResultValue = value;
				_kensaResults[6].IsEnable = true;
			}
		}

		public double HDL
		{
			get { return _hdl; }
			set
			{
				_hdl = value;
				_kensaResults[7].ResultValue = value;
				_kensaResults[7].IsEnable = true;
			}
		}

		public double LDL
		{
			get { return _ldl; }
			set
			{
				_ldl = value;
				_kensaResults[8].ResultValue = value;
				_kensaResults[8].IsEnable = true;
			}
		}

		/// <summary>
		/// Slot 9; read by BUNCheckTypeValue and listed as urea nitrogen in the renal rows.
		/// </summary>
		public double UNBUN
		{
			get { return _unbun; }
			set
			{
				_unbun = value;
				_kensaResults[9].ResultValue = value;
				_kensaResults[9].IsEnable = true;
			}
		}

		public double Creatinine
		{
			get { return _creatinine; }
			set
			{
				_creatinine = value;
				_kensaResults[10].ResultValue = value;
				_kensaResults[10].IsEnable = true;
			}
		}

		public double UricAcid
		{
			get { return _uricAcid; }
			set
			{
				_uricAcid = value;
				_kensaResults[11].ResultValue = value;
				_kensaResults[11].IsEnable = true;
			}
		}

		/// <summary>
		/// Slot 12, the fasting glucose value. Whenever slots 12 and 13 are both enabled,
		/// HbA1CCheckTypeValue grades glucose and HbA1c together, so enabling either one changes
		/// how the other is graded.
		/// </summary>
		public double BS
		{
			get { return _bs; }
			set
			{
				_bs = value;
				_kensaResults[12].ResultValue = value;
				_kensaResults[12].IsEnable = true;
			}
		}

		/// <summary>
		/// Slot 13. Besides its own band it is half of the combined glucose/HbA1c grade, which is
		/// cached at both index 12 and index 13.
		/// </summary>
		public double HbA1c
		{
			get { return _hba1c; }
			set
			{
				_hba1c = value;
				_kensaResults[13].ResultValue = value;
				_kensaResults[13].IsEnable = true;
			}
		}

		public double HBsAg
		{
			get { return _hbsag; }
			set
			{
				_hbsag = value;
				_kensaResults[14].ResultValue = value;
				_kensaResults[14].IsEnable = true;
			}
		}

		public double HCVAb
		{
			get { return _hcvab; }
			set
			{
				_hcvab = value;
				_kensaResults[15].ResultValue = value;
				_kensaResults[15].IsEnable = true;
			}
		}

		public double TPAb
		{
			get { return _tpab; }
			set
			{
				_tpab = value;
				_kensaResults[16].ResultValue = value;
				_kensaResults[16].IsEnable = true;
			}
		}

		public double HIVAgAb
		{
			get { return _hivagab; }
			set
			{
				_hivagab = value;
				_kensaResults[17].ResultValue = value;
				_kensaResults[17].IsEnable = true;
			}
		}

		public double AFP
		{
			get { return _afp; }
			set
			{
				_afp = value;
				_kensaResults[18].ResultValue = value;
				_kensaResults[18].IsEnable = true;
			}
		}

		public double CEA
		{
			get { return _cea; }
			set
			{
				_cea = value;
				_kensaResults[19].ResultValue = value;
				_kensaResults[19].IsEnable = true;
			}
		}

		public double PSA
		{
			get { return _psa; }
			set
			{
				_psa = value;
				_kensaResults[20].ResultValue = value;
				_kensaResults[20].IsEnable = true;
			}
		}

		public double CA19_9
		{
			get { return _ca19_9; }
			set
			{
				_ca19_9 = value;
				_kensaResults[21].ResultValue = value;
				_kensaResults[21].IsEnable = true;
			}
		}

		public double CA125
		{
			get { return _ca125; }
			set
			{
				_ca125 = value;
				_kensaResults[22].ResultValue = value;
				_kensaResults[22].IsEnable = true;
			}
		}

		public double CA15_3
		{
			get { return _ca15_3; }
			set
			{
				_ca15_3 = value;
				_kensaResults[23].ResultValue = value;
				_kensaResults[23].IsEnable = true;
			}
		}

		/// <summary>
		/// Slot 24. BPCheckTypeValue grades it only as a pair with LBP, so its band depends on both
		/// pressures.
		/// </summary>
		public double HBP
		{
			get { return _hbp; }
			set
			{
				_hbp = value;
				_kensaResults[24].ResultValue = value;
				_kensaResults[24].IsEnable = true;
			}
		}

		public double LBP
		{
			get { return _lbp; }
			set
			{
				_lbp = value;
				_kensaResults[25].ResultValue = value;
				_kensaResults[25].IsEnable = true;
			}
		}

		/// <summary>
		/// Also assigned by the Height and Weight setters. Assigning it directly, as ImportModel
		/// does, bypasses that formula and leaves Height and Weight untouched.
		/// </summary>
		public double STDW
		{
			get { return _stdWeight; }
			set
			{
				_stdWeight = value;
				_kensaResults[26].ResultValue = value;
				_kensaResults[26].IsEnable = true;
			}
		}

		/// <summary>
		/// Like STDW, this is both derived from Height and Weight and directly assignable;
		/// whichever write comes last determines the value in slot 27.
		/// </summary>
		public double BMI
		{
			get { return _bmi; }
			set
			{
				_bmi = value;
				_kensaResults[27].ResultValue = value;
				_kensaResults[27].IsEnable = true;
			}
		}
		#endregion

		/// <summary>
		/// All state comes from the field initialisers; both cache arrays stay null until
		/// ImportModel runs.
		/// </summary>
		public MstqHealthCheckResultContents()
		{

		}

		/// <summary>
		/// Values 0–23 equal the slot indices, but HBP, LBP, STDW and BMI are 30–33 while their
		/// slots are 24–27, and ALP through ChE (24–29) have no slot at all. GetKensaValueTypePath
		/// and GetPercent therefore map each kind to an array index with an explicit case instead
		/// of casting the enum.
		/// </summary>
		public enum KensaKindType
		{
			KensaKindNone = -1,
			KensaKindTP = 0,
			KensaKindALU = 1,
			KensaKindGOT = 2,
			KensaKindGPT = 3,
			KensaKindgGTP = 4,
			KensaKindTCH = 5,
			KensaKindTRG = 6,
			KensaKindHDL = 7,
			KensaKindLDL = 8,
			KensaKindBUN = 9,
			KensaKindCRE = 10,
			KensaKindUA = 11,
			KensaKindGLU = 12,
			KensaKindA1C = 13,
			KensaKindHBsAg = 14,
			KensaKindHCVAb = 15,
			KensaKindTPAb = 16,
			KensaKindHIVAgAb = 17,
			KensaKindAFP = 18,
			KensaKindCEA = 19,
			KensaKindPSA = 20,
			KensaKindCA19_9 = 21,
			KensaKindCA125 = 22,
			KensaKindCA15_3 = 23,
			KensaKindALP = 24,
			KensaKindAMY = 25,
			KensaKindCK = 26,
			KensaKindLD = 27,
			KensaKindTBli = 28,
			KensaKindChE = 29,
			KensaKindHBP = 30,
			KensaKindLBP = 31,
			KensaKindSTDW = 32,
			KensaKindBMI = 33
		}

		#region "ExportModel"

		/// <summary>
		/// 血液検査結果入力項目を出力
		/// </summary>
		/// <returns>KensaResultModel血液検査結果入力項目</returns>
		public IEnumerable<KensaResultModel> ExportModel()
		{
			// Adds the list's own KensaResultModel objects rather than copies, after writing the
			// current QRcode into each. Later edits made by the caller therefore act on this
			// instance's slots. Output follows slot order, with any entries appended by
			// ImportModel last.
			var exports = new List<KensaResultModel>();

			// Without a QR code nothing is exported, even when slots are enabled.
			if (!string.IsNullOrEmpty(QRcode))
			{
				for (var i = 0; i < _kensaResults.Count; i++)
				{
					if (_kensaResults[i].IsEnable)
					{
						_kensaResults[i].QRcode = QRcode;
						exports.Add(_kensaResults[i]);  //add KensaResultModel
					}
				}
			}

			return exports;
		}

		#endregion

		/// <summary>
		/// Returns the band cached for a kind. kensaResultTypes must already exist, or the indexing
		/// throws.
		/// </summary>
		public CommonDef.KensaResultType GetKensaValueTypePath(KensaKindType kind)
		{
			// Kinds with no case, namely KensaKindNone and ALP through ChE, return this initial
			// KensaResultA.
			var result = CommonDef.KensaResultType.KensaResultA;
			switch (kind)
			{
				case KensaKindType.KensaKindTP:
					result = kensaResultTypes[0];
					break;
				case KensaKindType.KensaKindALU:
					result = kensaResultTypes[1];
					break;
				case KensaKindType.KensaKindGOT:
					result = kensaResultTypes[2];
					break;
				case KensaKindType.KensaKindGPT:
					result = kensaResultTypes[3];
					break;
				case KensaKindType.KensaKindgGTP:
					result = kensaResultTypes[4];
					break;
				case KensaKindType.KensaKindTCH:
					result = kensaResultTypes[5];
					break;
				case KensaKindType.KensaKindTRG:
					result = kensaResultTypes[6];
					break;
				case KensaKindType.KensaKindHDL:
					result = kensaResultTypes[7];
					break;
				case KensaKindType.KensaKindLDL:
					result = kensaResultTypes[8];
					break;
				case KensaKindType.KensaKindBUN:
					result = kensaResultTypes[9];
					break;
				case KensaKindType.KensaKindCRE:
					result = kensaResultTypes[10];
					break;
				case KensaKindType.KensaKindUA:
					result = kensaResultTypes[11];
					break;
				case KensaKindType.KensaKindGLU:
					result = kensaResultTypes[12];
					break;
				case KensaKindType.KensaKindA1C:
					result = kensaResultTypes[13];
					break;
				case KensaKindType.KensaKindHBsAg:
					result = kensaResultTypes[14];
					break;
				case KensaKindType.KensaKindHCVAb:
					result = kensaResultTypes[15];
					break;
				case KensaKindType.KensaKindTPAb:
					result = kensaResultTypes[16];
					break;
				case KensaKindType.KensaKindHIVAgAb:
					result = kensaResultTypes[17];
					break;
				case KensaKindType.KensaKindAFP:
					result = kensaResultTypes[18];
					break;
				case KensaKindType.KensaKindCEA:
					result = kensaResultTypes[19];
					break;
				case KensaKindType.KensaKindPSA:
					result = kensaResultTypes[20];
					break;
				case KensaKindType.KensaKindCA19_9:
					result = kensaResultTypes[21];
					break;
				case KensaKindType.KensaKindCA125:
					result = kensaResultTypes[22];
					break;
				case KensaKindType.KensaKindCA15_3:
					result = kensaResultTypes[23];
					break;
				case KensaKindType.KensaKindHBP:
					// Example: KensaKindHBP has enum value 30 but reads index 24, the slot that
					// holds HBP.
					result = kensaResultTypes[24];
					break;
				case KensaKindType.KensaKindLBP:
					result = kensaResultTypes[25];
					break;
				case KensaKindType.KensaKindSTDW:
					result = kensaResultTypes[26];
					break;
				case KensaKindType.KensaKindBMI:
					result = kensaResultTypes[27];
					break;
				default:
					break;
			}

			return result;
		}

		/// <summary>
		/// Uses the same kind-to-index mapping as GetKensaValueTypePath, over
		/// kensaResultTypePercentages; unmatched kinds give 0. The final cast truncates, which
		/// loses nothing because the stored values were already floored to whole numbers 0–9.
		/// </summary>
		public int GetPercent(KensaKindType kind)
		{
			var result = 0.0;
			switch (kind)
			{
				case KensaKindType.KensaKindTP:
					result = kensaResultTypePercentages[0];
					break;
				case KensaKindType.KensaKindALU:
					result = kensaResultTypePercentages[1];
					break;
				case KensaKindType.KensaKindGOT:
					result = kensaResultTypePercentages[2];
					break;
				case KensaKindType.KensaKindGPT:
					result = kensaResultTypePercentages[3];
					break;
				case KensaKindType.KensaKindgGTP:
					result = kensaResultTypePercentages[4];
					break;
				case KensaKindType.KensaKindTCH:
					result = kensaResultTypePercentages[5];
					break;
				case KensaKindType.KensaKindTRG:
					result = kensaResultTypePercentages[6];
					break;
				case KensaKindType.KensaKindHDL:
					result = kensaResultTypePercentages[7];
					break;
				case KensaKindType.KensaKindLDL:
					result = kensaResultTypePercentages[8];
					break;
				case KensaKindType.KensaKindBUN:
					result = kensaResultTypePercentages[9];
					break;
				case KensaKindType.KensaKindCRE:
					result = kensaResultTypePercentages[10];
					break;
				case KensaKindType.KensaKindUA:
					result = kensaResultTypePercentages[11];
					break;
				case KensaKindType.KensaKindGLU:
					result = kensaResultTypePercentages[12];
					break;
				case KensaKindType.KensaKindA1C:
					result = kensaResultTypePercentages[13];
					break;
				case KensaKindType.KensaKindHBsAg:
					result = kensaResultTypePercentages[14];
					break;
				case KensaKindType.KensaKindHCVAb:
					result = kensaResultTypePercentages[15];
					break;
				case KensaKindType.KensaKindTPAb:
					result = kensaResultTypePercentages[16];
					break;
				case KensaKindType.KensaKindHIVAgAb:
					result = kensaResultTypePercentages[17];
					break;
				case KensaKindType.KensaKindAFP:
					result = kensaResultTypePercentages[18];
					break;
				case KensaKindType.KensaKindCEA:
					result = kensaResultTypePercentages[19];
					break;
				case KensaKindType.KensaKindPSA:
					result = kensaResultTypePercentages[20];
					break;
				case KensaKindType.KensaKindCA19_9:
					result = kensaResultTypePercentages[21];
					break;
				case KensaKindType.KensaKindCA125:
					result = kensaResultTypePercentages[22];
					break;
				case KensaKindType.KensaKindCA15_3:
					result = kensaResultTypePercentages[23];
					break;
				case KensaKindType.KensaKindHBP:
					result = kensaResultTypePercentages[24];
					break;
				case KensaKindType.KensaKindLBP:
					result = kensaResultTypePercentages[25];
					break;
				case KensaKindType.KensaKindSTDW:
					result = kensaResultTypePercentages[26];
					break;
				case KensaKindType.KensaKindBMI:
					result = kensaResultTypePercentages[27];
					break;
				default:
					break;
			}

			return (int)result;
		}

		/// <summary>
		/// Builds one display row from a slot. The shown value and both standards are rounded by
		/// CommonDef.GetRoundUpValue keyed by the item's code, then formatted with that item's
		/// format string. The displayed figures therefore match the rounded standards used when
		/// grading.
		/// </summary>
		private ResultListItem ConvertModelToListItem(KensaResultModel model, KensaKindType kind)
		{
			var result = new ResultListItem();

			result.KensaItemName = model.ItemCode;
			result.KensaItemUnit = model.Unit;
			result.KensaKindType = kind;


			result.KensaInfo = new KensaInfoData();
			result.KensaInfo.KensaType = kind;
			result.KensaInfo.Sex = this.Sex;

			result.KensaResultValue = CommonDef.GetRoundUpValue(CommonDef.ItemNameToCode(model.ItemCode), model.ResultValue).ToString(CommonDef.ItemNameToValueFormat(model.ItemCode));
			result.Percentage = this.GetPercent(kind);

			result.LowStandard = CommonDef.GetRoundUpValue(CommonDef.ItemNameToCode(model.ItemCode), model.LowStandard);
			result.HighStandard = CommonDef.GetRoundUpValue(CommonDef.ItemNameToCode(model.ItemCode), model.HighStandard);
			result.LowStandardStr = result.LowStandard.ToString(CommonDef.ItemNameToValueFormat(model.ItemCode));
			result.HighStandardStr = result.HighStandard.ToString(CommonDef.ItemNameToValueFormat(model.ItemCode));

			// In lifestyle mode the band comes from the cache filled at import, so it reflects the
			// value graded then. Otherwise it is computed now from the model's value against the
			// rounded standards, so it always matches the row's value.
			if (this._isLifeStyleCategory)
			{
				result.KensaKindTypePath = GetKensaValueTypePath(kind);
			}
			else
			{
				result.KensaKindTypePath = HighLowCheckTypeValue(model.ResultValue, model.ItemCode, result.HighStandard, result.LowStandard);
			}

			// Glucose and HbA1c rows also carry a single-analyte band in KensaKindTypePathHbA1c.
			// Their main band in lifestyle mode comes from cache indices 12 and 13, and both of
			// those hold the combined glucose/HbA1c grade.
			if (kind == KensaKindType.KensaKindA1C)
			{
				result.KensaKindTypePathHbA1c = this.ExHbA1CCheckTypeValue();
			}
			else if (kind == KensaKindType.KensaKindGLU)
			{
				result.KensaKindTypePathHbA1c = this.ExFPGCheckTypeValue();
			}


			result.KensaItemDescription = model.CommentCode1;
			// Every row built here is marked IsCrossCheck and takes its description text from
			// CommentCode1.
			result.IsCrossCheck = true;

			return result;
		}

		/// <summary>
		/// Returns rows only for the glucose and HbA1c slots that are both named in selectItems and
		/// enabled; a null or empty selection gives an empty collection. Rows follow slot order
		/// (glucose, then HbA1c), not the order of selectItems.
		/// </summary>
		public ObservableCollection<ResultListItem> GetSugerMetaboCategory(List<string> selectItems)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			if (selectItems != null && selectItems.Count > 0)
			{
				foreach (var item in _kensaResults)
				{
					if (selectItems.Contains(item.ItemCode))
					{
						if (item.ItemCode.Equals(Resources.Msg_Glucose))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindGLU));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_HbA1c))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindA1C));
							}
						}
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// The loop walks the slots, so rows come out as total cholesterol, triglyceride, HDL, LDL
		/// (slots 5–8), whatever the order of the if chain or of selectItems. Only selected and
		/// enabled slots appear.
		/// </summary>
		public ObservableCollection<ResultListItem> GetLipidMetaboCategory(List<string> selectItems)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			if (selectItems != null && selectItems.Count > 0)
			{
				foreach (var item in _kensaResults)
				{

					if (selectItems.Contains(item.ItemCode))
					{
						if (item.ItemCode.Equals(Resources.Msg_TotalCholesterol))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindTCH));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_HDLCholesterol))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindHDL));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_LDLCholesterol))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindLDL));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_Triglyceride))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindTRG));
							}
						}
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Returns at most one row, the uric acid slot, and only when it is selected and enabled.
		/// </summary>
		public ObservableCollection<ResultListItem> GetUricAcidCategory(List<string> selectItems)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			if (selectItems != null && selectItems.Count > 0)
			{
				foreach (var item in _kensaResults)
				{

					if (selectItems.Contains(item.ItemCode))
					{
						if (item.ItemCode.Equals(Resources.Msg_UricAcid))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindUA));
							}
						}
					}
				}
			}

			return resultList;
		}
		/// <summary>
		/// Rows come out as urea nitrogen (slot 9) then creatinine (slot 10), each only when
		/// selected and enabled.
		/// </summary>
		public ObservableCollection<ResultListItem> GetRenalFuncCategory(List<string> selectItems)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			if (selectItems != null && selectItems.Count > 0)
			{
				foreach (var item in _kensaResults)
				{
					if (selectItems.Contains(item.ItemCode))
					{
						if (item.ItemCode.Equals(Resources.Msg_Creatinine))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCRE));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_BloodUreaNitrogen))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindBUN));
							}
						}
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Liver rows appear in slot order 0–4: total protein, albumin, GOT/AST, GPT/ALT,
		/// gamma-GTP, each only when selected and enabled.
		/// </summary>
		public ObservableCollection<ResultListItem> GetLiverFuncCategory(List<string> selectItems)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			if (selectItems != null && selectItems.Count > 0)
			{
				foreach (var item in _kensaResults)
				{

					if (selectItems.Contains(item.ItemCode))
					{
						if (item.ItemCode.Equals(Resources.Msg_TotalProtein))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindTP));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_Albumin))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindALU));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_GOTAST))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindGOT));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_GPTALT))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindGPT));
							}
						}
						else if (item.ItemCode.Equals(Resources.Msg_GammaGTP))
						{
							if (item.IsEnable)
							{
								resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindgGTP));
							}
						}
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Gives the same rows as GetSugerMetaboCategory but with no selection filter: every
		/// enabled glucose and HbA1c slot is listed, in slot order.
		/// </summary>
		public ObservableCollection<ResultListItem> GetLocalSugerMetaboCategory(string testKind)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_Glucose))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindGLU));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_HbA1c))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindA1C));
					}
				}
			}


			return resultList;
		}

		/// <summary>
		/// Lists the enabled lipid slots with no selection filter, in slot order: total
		/// cholesterol, triglyceride, HDL, LDL.
		/// </summary>
		public ObservableCollection<ResultListItem> GetLocalLipidMetaboCategory(string testKind)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_TotalCholesterol))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindTCH));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_HDLCholesterol))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindHDL));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_LDLCholesterol))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindLDL));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_Triglyceride))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindTRG));
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Returns the uric acid row whenever that slot is enabled, with no selection filter.
		/// </summary>
		public ObservableCollection<ResultListItem> GetLocalUricAcidCategory(string testKind)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_UricAcid))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindUA));
					}
				}
			}

			return resultList;
		}
		/// <summary>
		/// Lists enabled urea nitrogen and creatinine slots with no selection filter, urea nitrogen
		/// first.
		/// </summary>
		public ObservableCollection<ResultListItem> GetLocalRenalFuncCategory(string testKind)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_Creatinine))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCRE));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_BloodUreaNitrogen))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindBUN));
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// Lists the enabled liver slots 0–4 with no selection filter, in slot order.
		/// </summary>
		public ObservableCollection<ResultListItem> GetLocalLiverFuncCategory(string testKind)
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_TotalProtein))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindTP));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_Albumin))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindALU));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_GOTAST))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindGOT));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_GPTALT))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindGPT));
					}
				}
				else if (item.ItemCode.Equals(Resources.Msg_GammaGTP))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindgGTP));
					}
				}
			}

			return resultList;
		}

		#region 生活習慣病予防

		/// <summary>
		/// Builds the standard weight and BMI rows. Each also carries the current Weight, converted
		/// with the parameterless ToString, which uses the current culture's number format.
		/// </summary>
		public ObservableCollection<ResultListItem> GetDietContents()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_StdWeight))
				{
					if (item.IsEnable)
					{
						// The weight is added after conversion because ConvertModelToListItem
						// fills only the slot's own value and standards.
						var result = this.ConvertModelToListItem(item, KensaKindType.KensaKindSTDW);
						result.Weight = this.Weight.ToString();
						resultList.Add(result);
					}
				}

				if (item.ItemCode.Equals(Resources.Msg_BMI))
				{
					if (item.IsEnable)
					{
						var result = this.ConvertModelToListItem(item, KensaKindType.KensaKindBMI);
						result.Weight = this.Weight.ToString();
						resultList.Add(result);
					}
				}
			}

			return resultList;
		}
		#endregion

		#region 生活習慣病予防QRデータ以外
		/// <summary>
		/// Lists whichever of the HBsAg, HCVAb and HbA1c slots are enabled. Because the loop
		/// follows slot order, HbA1c (slot 13) comes before HBsAg (14) and HCVAb (15).
		/// </summary>
		public ObservableCollection<ResultListItem> GetHepatitisContents()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
                if (item.ItemCode.Equals(Resources.Msg_HBsAg))
                {
                    if (item.IsEnable)
                    {
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindHBsAg));
                    }
                }
                if (item.ItemCode.Equals(Resources.Msg_HCVAb))
                {
                    if (item.IsEnable)
                    {
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindHCVAb));
                    }
                }
                if (item.ItemCode.Equals(Resources.Msg_HbA1c))
                {
                    if (item.IsEnable)
                    {
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindA1C));
                    }
                }
			}

			return resultList;
		}
        public ObservableCollection<ResultListItem> GetPyloriContents()
        {
            var resultList = new ObservableCollection<ResultListItem>();

            foreach (var item in _kensaResults)
            {
                if (item.ItemCode.Equals(Resources.Msg_IgG))
                {
                    if (item.IsEnable)
                    {
                    }
                }
                if (item.ItemCode.Equals(Resources.Msg_PG))
                {
                    if (item.IsEnable)
                    {
                    }
                }
            }

            return resultList;
        }
		/// <summary>
		/// CEA is always a candidate. With Sex 0 the set adds CA19-9 and PSA; otherwise it adds
		/// CA15-3 and CA125. Because the loop follows slot order, Sex 0 yields CEA, PSA, CA19-9,
		/// and other values yield CEA, CA125, CA15-3, leaving out any that are disabled.
		/// </summary>
		public ObservableCollection<ResultListItem> GetTumor3Contents()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_CEA))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCEA));
					}
				}

				// The Sex test sits inside the loop and is evaluated for each slot, but Sex does
				// not change during the call, so the chosen marker set is fixed per call.
				if (Sex == 0)
				{
					if (item.ItemCode.Equals(Resources.Msg_CA19_9))
                    {
                        if (item.IsEnable)
                        {
							resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA19_9));
                        }
                    }
                    if (item.ItemCode.Equals(Resources.Msg_PSA))
                    {
                        if (item.IsEnable)
                        {
							resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindPSA));
                        }
                    }
				}
				else
				{
					if (item.ItemCode.Equals(Resources.Msg_CA15_3))
					{
						if (item.IsEnable)
						{
							resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA15_3));
						}
					}
					if (item.ItemCode.Equals(Resources.Msg_CA125))
					{
						if (item.IsEnable)
						{
							resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA125));
						}
					}
				}
			}

			return resultList;
		}
		/// <summary>
		/// CEA and CA19-9 are always candidates. Sex 0 adds PSA and AFP; other values add CA15-3
		/// and CA125. With Sex 0 and all four enabled, the order is AFP, CEA, PSA, CA19-9 (slots
		/// 18–21).
		/// </summary>
		public ObservableCollection<ResultListItem> GetTumor4Contents()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_CEA))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCEA));
					}
				}
				if (item.ItemCode.Equals(Resources.Msg_CA19_9))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA19_9));
					}
				}

				if (Sex == 0)
				{
					if (item.ItemCode.Equals(Resources.Msg_PSA))
					{
						if (item.IsEnable)
						{
							resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindPSA));
						}
					}
                    if (item.ItemCode.Equals(Resources.Msg_AFP))
                    {
                        if (item.IsEnable)
                        {
                            resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindAFP));
                        }
                    }
				}
				else
				{
					if (item.ItemCode.Equals(Resources.Msg_CA15_3))
					{
						if (item.IsEnable)
						{
							resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA15_3));
						}
					}
					if (item.ItemCode.Equals(Resources.Msg_CA125))
					{
						if (item.IsEnable)
						{
							resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA125));
						}
					}
				}
			}

			return resultList;
		}
		/// <summary>
		/// Lists all six markers whatever Sex is, in slot order AFP, CEA, PSA, CA19-9, CA125,
		/// CA15-3, skipping disabled ones.
		/// </summary>
		public ObservableCollection<ResultListItem> GetTumor6Contents()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			foreach (var item in _kensaResults)
			{
				if (item.ItemCode.Equals(Resources.Msg_CEA))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCEA));
					}
				}
				if (item.ItemCode.Equals(Resources.Msg_CA19_9))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA19_9));
					}
				}
                if (item.ItemCode.Equals(Resources.Msg_PSA))
                {
                    if (item.IsEnable)
                    {
                        resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindPSA));
                    }
                }
                if (item.ItemCode.Equals(Resources.Msg_AFP))
                {
                    if (item.IsEnable)
                    {
                        resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindAFP));
                    }
                }
				if (item.ItemCode.Equals(Resources.Msg_CA15_3))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA15_3));
					}
				}
				if (item.ItemCode.Equals(Resources.Msg_CA125))
				{
					if (item.IsEnable)
					{
						resultList.Add(ConvertModelToListItem(item, KensaKindType.KensaKindCA125));
					}
				}
			}

			return resultList;
		}
		public ObservableCollection<ResultListItem> GetInfectionContents()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			return resultList;
		}
		public ObservableCollection<ResultListItem> GetThyroidContents()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			return resultList;
		}
		public ObservableCollection<ResultListItem> GetAllergyContents()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			return resultList;
		}
		#endregion

		/// <summary>
		/// Lists every enabled slot in list order, including entries appended by ImportModel.
		/// </summary>
		public ObservableCollection<ResultListItem> GetEnableResults()
		{
			var resultList = new ObservableCollection<ResultListItem>();

			if (_kensaResults == null && _kensaResults.Count == 0)
			{
				return null;
			}


			foreach (var item in _kensaResults)
			{
				// 有効データのみ
				if (item.IsEnable)
				{
					// The kind comes from the item's code through CommonDef rather than from the
					// slot index. Appended items whose codes lie outside the fixed 28 still get a
					// kind for ConvertModelToListItem and GetPercent.
					var code = CommonDef.ItemNameToCode(item.ItemCode);
					var kindType = CommonDef.CodeToKindType(code);

					resultList.Add(ConvertModelToListItem(item, kindType));
				}
			}

			return resultList;
		}
		/// <summary>
		/// Loads stored results into the slots. An empty sequence returns before anything changes,
		/// leaving both cache arrays as they were (null on a fresh instance). The sequence is
		/// enumerated once by Count() and again by the foreach.
		/// </summary>
		public void ImportModel(IEnumerable<KensaResultModel> results)
		{
			if (results.Count() <= 0)
			{
				return;
			}
			int i = 0;

			foreach (var item in results)
			{
				QRcode = item.QRcode;

				// Each known code replaces the whole slot object, so Unit, standards, comment text
				// and ResultId now come from the imported model. The matching property setter then
				// writes ResultValue back into that same object and enables it, so an imported
				// item counts as enabled whatever IsEnable it carried. If a code appears twice,
				// the later item stays in the slot.
				if (item.ItemCode.Equals(Resources.Msg_TotalProtein))
				{
					_kensaResults[0] = item;
					TP = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_Albumin))
				{
					_kensaResults[1] = item;
					ALB = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_GOTAST))
				{
					_kensaResults[2] = item;
					AST = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_GPTALT))
				{
					_kensaResults[3] = item;
					ALT = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_GammaGTP))
				{
					_kensaResults[4] = item;
					gGTP = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_TotalCholesterol))
				{
					_kensaResults[5] = item;
					TCH = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_Triglyceride))
				{
					_kensaResults[6] = item;
					TG = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_HDLCholesterol))
				{
					_kensaResults[7] = item;
					HDL = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_LDLCholesterol))
				{
					_kensaResults[8] = item;
					LDL = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_BloodUreaNitrogen))
				{
					_kensaResults[9] = item;
					UNBUN = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_Creatinine))
				{
					_kensaResults[10] = item;
					Creatinine = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_UricAcid))
				{
					_kensaResults[11] = item;
					UricAcid = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_Glucose))
				{
					_kensaResults[12] = item;
					BS = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_HbA1c))
				{
					_kensaResults[13] = item;
					HbA1c = item.ResultValue;
				}
                else if (item.ItemCode.Equals(Resources.Msg_IgG))
                {
                }
                else if (item.ItemCode.Equals(Resources.Msg_PG))
                {
                }
                else if (item.ItemCode.Equals(Resources.Msg_HBsAg))
                {
                    _kensaResults[14] = item;
                    HBsAg = item.ResultValue;
                }
				else if (item.ItemCode.Equals(Resources.Msg_HCVAb))
				{
					_kensaResults[15] = item;
					HCVAb = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_TPAb))
				{
					_kensaResults[16] = item;
					TPAb = item.ResultValue;
				}
                else if (item.ItemCode.Equals(Resources.Msg_HIVAgAb))
                {
                    _kensaResults[17] = item;
                    HIVAgAb = item.ResultValue;
                }
                else if (item.ItemCode.Equals(Resources.Msg_AFP))
                {
                    _kensaResults[18] = item;
                    AFP = item.ResultValue;
                }
				else if (item.ItemCode.Equals(Resources.Msg_CEA))
				{
					_kensaResults[19] = item;
					CEA = item.ResultValue;
				}
                else if (item.ItemCode.Equals(Resources.Msg_PSA))
                {
                    _kensaResults[20] = item;
                    PSA = item.ResultValue;
                }
				else if (item.ItemCode.Equals(Resources.Msg_CA19_9))
				{
					_kensaResults[21] = item;
					CA19_9 = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_CA125))
				{
					_kensaResults[22] = item;
					CA125 = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_CA15_3))
				{
					_kensaResults[23] = item;
					CA15_3 = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_HBP))
				{
					_kensaResults[24] = item;
					HBP = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_LBP))
				{
					_kensaResults[25] = item;
					LBP = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_StdWeight))
				{
					_kensaResults[26] = item;
					STDW = item.ResultValue;
				}
				else if (item.ItemCode.Equals(Resources.Msg_BMI))
				{
					_kensaResults[27] = item;
					BMI = item.ResultValue;
				}
				else
				{
					//Add
					item.ResultId = _kensaResults.Count;
					// A code that matches no slot gets ResultId equal to the list count before
					// appending (28 for the first extra), is forced enabled, and is appended.
					// Importing the same unknown code twice appends two entries.
					item.IsEnable = true;
					_kensaResults.Add(item);
				}

			}

			i++;

			// The cache is rebuilt only after the loop. The joint glucose/HbA1c grade then sees
			// both imported values, and each percentage reads a band that already reflects this
			// import.
			CheckTypeValue();
		}
		// 検査ボタンの状態取得
		public CommonDef.KensaResultType GetTypeValue(string itemCode, double value)
		{
			var result = CommonDef.KensaResultType.KensaResultA;

			if (itemCode.Equals(Resources.Msg_TotalProtein))
			{
				TP = value;
				result = TPCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_Albumin))
			{
				ALB = value;
				result = ALBCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_GOTAST))
			{
				AST = value;
				result = ASTCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_GPTALT))
			{
				ALT = value;
				result = ALTCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_GammaGTP))
			{
				gGTP = value;
				result = GTPCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_Triglyceride))
			{
				TG = value;
				result = TGCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_TotalCholesterol))
			{
				TCH = value;
				result = TCHCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_HDLCholesterol))
			{
				HDL = value;
				result = HDLCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_LDLCholesterol))
			{
				LDL = value;
				result = LDLCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_UricAcid))
			{
				UricAcid = value;
				result = UACheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_BloodUreaNitrogen))
			{
				UNBUN = value;
				result = BUNCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_Creatinine))
			{
				Creatinine = value;
				result = CRTNCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_Glucose))
			{
				BS = value;
				// Glucose and HbA1c both return the combined grade, which depends on whether the
				// other slot is enabled. After BS = 105 with the HbA1c slot not enabled, the
				// answer comes from ExFPGCheckTypeValue; once HbA1c is enabled too, the joint
				// table applies.
				result = HbA1CCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_HbA1c))
			{
				HbA1c = value;
				result = HbA1CCheckTypeValue();
			}
            else if (itemCode.Equals(Resources.Msg_HBsAg))
            {
                HBsAg = value;
                result = HBsAgCheckTypeValue();
            }
			else if (itemCode.Equals(Resources.Msg_HCVAb))
			{
				HCVAb = value;
				result = HCVAbCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_TPAb))
			{
				TPAb = value;
				result = TPAbCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_HIVAgAb))
			{
				HIVAgAb = value;
				result = HIVAgAbCheckTypeValue();
			}
            else if (itemCode.Equals(Resources.Msg_AFP))
            {
                AFP = value;
                result = AFPCheckTypeValue();
            }
			else if (itemCode.Equals(Resources.Msg_CEA))
			{
				CEA = value;
				result = CEACheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_PSA))
			{
				PSA = value;
				result = PSACheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_CA19_9))
			{
				CA19_9 = value;
				result = CA19_9CheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_CA125))
			{
				CA125 = value;
				result = CA125CheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_CA15_3))
			{
				CA15_3 = value;
				result = CA15_3CheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_HBP))
			{
				// Both pressures feed one grade, and on a fresh instance the one not yet entered
				// is still 0. Example: entering HBP 125 first leaves LBP at 0, so the LBP < 80
				// rule returns KensaResultB_Lower until LBP is entered.
				HBP = value;
				result = BPCheckTypeValue();
			}
			else if (itemCode.Equals(Resources.Msg_LBP))
			{
				LBP = value;
				result = BPCheckTypeValue();
			}
			else
			{
				var item = _kensaResults.Where(x => x.ItemCode == itemCode).FirstOrDefault();
				// STDW and BMI codes reach this branch as well and are graded by
				// HighLowCheckTypeValue against their slot's standards.
				result = this.HighLowCheckTypeValue(value, itemCode, item.HighStandard, item.LowStandard);
			}

			return result;
		}
		/// <summary>
		/// Rebuilds both caches from the current property values. Bands must come first: each
		/// switch-based percentage method reads kensaResultTypes at its own index. Computing
		/// percentages first would read the previous array, or throw while it is still null.
		/// </summary>
		private void CheckTypeValue()
		{
			kensaResultTypes = new CommonDef.KensaResultType[28];
			kensaResultTypes[0] = TPCheckTypeValue();
			kensaResultTypes[1] = ALBCheckTypeValue();
			kensaResultTypes[2] = ASTCheckTypeValue();
			kensaResultTypes[3] = ALTCheckTypeValue();
			kensaResultTypes[4] = GTPCheckTypeValue();
			kensaResultTypes[5] = TCHCheckTypeValue();
			kensaResultTypes[6] = TGCheckTypeValue();
			kensaResultTypes[7] = HDLCheckTypeValue();
			kensaResultTypes[8] = LDLCheckTypeValue();
			kensaResultTypes[9] = BUNCheckTypeValue();
			kensaResultTypes[10] = CRTNCheckTypeValue();
			kensaResultTypes[11] = UACheckTypeValue();
			// Indices 12 (glucose) and 13 (HbA1c) both receive the combined grade. Their
			// percentages below come from the FPG and HbA1c methods, which pick the band from the
			// value itself.
			kensaResultTypes[12] = HbA1CCheckTypeValue();
			kensaResultTypes[13] = HbA1CCheckTypeValue();
			kensaResultTypes[14] = HBsAgCheckTypeValue();
			kensaResultTypes[15] = HCVAbCheckTypeValue();
			kensaResultTypes[16] = TPAbCheckTypeValue();
			kensaResultTypes[17] = HIVAgAbCheckTypeValue();
			kensaResultTypes[18] = AFPCheckTypeValue();
			kensaResultTypes[19] = CEACheckTypeValue();
			kensaResultTypes[20] = PSACheckTypeValue();
			kensaResultTypes[21] = CA19_9CheckTypeValue();
			kensaResultTypes[22] = CA125CheckTypeValue();
			kensaResultTypes[23] = CA15_3CheckTypeValue();
			// Indices 24 and 25 both hold the joint blood pressure grade. Indices 26 and 27 are
			// left unassigned by this method.
			kensaResultTypes[24] = BPCheckTypeValue();
			kensaResultTypes[25] = BPCheckTypeValue();

			kensaResultTypePercentages = new double[28];
			kensaResultTypePercentages[0] = TPCheckTypePercentageValue();
			kensaResultTypePercentages[1] = ALBCheckTypePercentageValue();
			kensaResultTypePercentages[2] = ASTCheckTypePercentageValue();
			kensaResultTypePercentages[3] = ALTCheckTypePercentageValue();
			kensaResultTypePercentages[4] = GTPCheckTypePercentageValue();
			kensaResultTypePercentages[5] = TCHCheckPercentageValue();
			kensaResultTypePercentages[6] = TGCheckTypePercentageValue();
			kensaResultTypePercentages[7] = HDLCheckPercentageValue();
			kensaResultTypePercentages[8] = LDLCheckTypePercentageValue();
			kensaResultTypePercentages[9] = BUNCheckTypePercentageValue();
			kensaResultTypePercentages[10] = CRTNCheckTypePercentageValue();
			kensaResultTypePercentages[11] = UACheckTypePercentageValue();
			// FPGCheckTypePercentageValue and HbA1CCheckTypePercentageValue do not read the cache,
			// so these two entries do not depend on the bands assigned above.
			kensaResultTypePercentages[12] = FPGCheckTypePercentageValue();
			kensaResultTypePercentages[13] = HbA1CCheckTypePercentageValue();
			kensaResultTypePercentages[14] = HBsAgCheckTypePercentageValue();
			kensaResultTypePercentages[15] = HCVAbCheckTypePercentageValue();
			kensaResultTypePercentages[16] = TPAbCheckTypePercentageValue();
			kensaResultTypePercentages[17] = HIVAgAbCheckTypePercentageValue();
			kensaResultTypePercentages[18] = AFPCheckTypePercentageValue();
			kensaResultTypePercentages[19] = CEACheckTypePercentageValue();
			kensaResultTypePercentages[20] = PSACheckTypePercentageValue();
			kensaResultTypePercentages[21] = CA19_9CheckTypePercentageValue();
			kensaResultTypePercentages[22] = CA125CheckTypePercentageValue();
			kensaResultTypePercentages[23] = CA15_3CheckTypePercentageValue();
			kensaResultTypePercentages[24] = BPCheckTypePercentageValue();
			kensaResultTypePercentages[25] = BPCheckTypePercentageValue();
		}

		#region 検査メニュー判定

		#region 肝機能
		/// <summary>
		/// Lifestyle bands: 6.5–8 is A, above 8 up to 9 is B_Lower, 6 up to 6.5 is C_Lower, below 6
		/// is D_Lower, above 9 is D_Upper. These cover every real number, so KensaResultNone is
		/// reached only for NaN, where all comparisons are false. Outside lifestyle mode, slot 0's
		/// standards decide.
		/// </summary>
		private CommonDef.KensaResultType TPCheckTypeValue()
		{
			if (_isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.TP, _kensaResults[0].ItemCode, _kensaResults[0].HighStandard, _kensaResults[0].LowStandard);
			}

			if (TP >= 6.5 && TP <= 8)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (TP > 8 && TP <= 9)
			{
                return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (TP >= 6 && TP < 6.5)
			{
                return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (TP < 6)
			{
                return CommonDef.KensaResultType.KensaResultD_Lower;
			}
			if (TP > 9)
			{
                return CommonDef.KensaResultType.KensaResultD_Upper;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// The percentage scheme shared by the methods below: topRange is the band's width,
		/// remainder is the value's offset from the band's start, and the result is floor(remainder
		/// ÷ topRange × 10), capped at 9. A zero or negative remainder gives 0. Example: TP 7.4 is
		/// band A, remainder 0.9, and 0.9 ÷ 1.5 × 10 = 6, so 6. The band is read from the cache, so
		/// it matches TP right after CheckTypeValue.
		/// </summary>
		private double TPCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[0])
			{
				case CommonDef.KensaResultType.KensaResultA://6.5~8
					topRange = 1.5;
					remainder = this.TP - 6.5;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower://8.1~9
					// The width is 9 − 8.1 as evaluated in double arithmetic. A value such as 8.05
					// is graded B_Lower but lies below this band's start of 8.1, so its negative
					// remainder gives 0.
					topRange = 0.9000000000000004;
					remainder = this.TP - 8.1;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower://6~6.4
					topRange = 0.40000000000000036;
					remainder = this.TP - 6.0;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower://0 ~ 5.9
					topRange = 5.9;
					remainder = this.TP;
					break;
				case CommonDef.KensaResultType.KensaResultD_Upper://9.1~
					// The open-ended top band uses half its start as width: 9.1 ÷ 2 = 4.55. TP
					// 11.4 gives floor(2.3 ÷ 4.55 × 10) = 5, and any TP from 13.65 up is capped at
					// 9.
					topRange = 4.55;
					remainder = this.TP - 9.1;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// The lifestyle bands have no B grade: 4 or more is A, 3.6 up to 4 is C_Lower, and below
		/// 3.6 is D_Lower.
		/// </summary>
		private CommonDef.KensaResultType ALBCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.ALB, _kensaResults[1].ItemCode, _kensaResults[1].HighStandard, _kensaResults[1].LowStandard);
			}

			if (this.ALB >= 4)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (this.ALB >= 3.6 && ALB < 4)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (this.ALB < 3.6)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		private double ALBCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[1])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 2;
					remainder = this.ALB - 4;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 0.2999999999999998;
					remainder = this.ALB - 3.6;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 3.5;
					remainder = this.ALB - 6.5;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}
			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// Lifestyle bands: 0–30 is A, above 30 to 35 B_Lower, above 35 to 50 C_Lower, above 50
		/// D_Lower. A negative value matches none of them and returns KensaResultNone.
		/// </summary>
		private CommonDef.KensaResultType ASTCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.AST, _kensaResults[2].ItemCode, _kensaResults[2].HighStandard, _kensaResults[2].LowStandard);
			}

			if (AST >= 0 && AST <= 30)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (AST > 30 && AST <= 35)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (AST > 35 && AST <= 50)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (AST > 50)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// The bands start at 31, 36 and 51, while the grading boundaries exclude 30, 35 and 50. A
		/// fractional value just past a boundary, such as 30.5, therefore gets a negative remainder
		/// and 0. Example: AST 45 is C_Lower, and (45 − 36) ÷ 14 × 10 ≈ 6.4 gives 6. The D band
		/// width of 25.5 is half of 51.
		/// </summary>
		private double ASTCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[2])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 30;
					remainder = AST;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower:
					topRange = 4;
					remainder = AST - 31;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 14;
					remainder = AST - 36;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 25.5;
					remainder = AST - 51;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// Lifestyle bands: 0–30 A, above 30 to 40 B_Lower, above 40 to 50 C_Lower, above 50
		/// D_Lower; a negative value returns KensaResultNone.
		/// </summary>
		private CommonDef.KensaResultType ALTCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.ALT, _kensaResults[3].ItemCode, _kensaResults[3].HighStandard, _kensaResults[3].LowStandard);
			}

			if (ALT >= 0 && ALT <= 30)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (ALT > 30 && ALT <= 40)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (ALT > 40 && ALT <= 50)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (ALT > 50)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example: ALT 35 is B_Lower, and (35 − 31) ÷ 9 × 10 ≈ 4.4 gives 4. ALT 80 is D_Lower, and
		/// (80 − 51) ÷ 25.5 × 10 ≈ 11.4 is capped to 9.
		/// </summary>
		private double ALTCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[3])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 30;
					remainder = ALT;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower:
					topRange = 9;
					remainder = ALT - 31;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 9;
					remainder = ALT - 41;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 25.5;
					remainder = ALT - 51;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// Lifestyle bands: 0–50 A, above 50 to 80 B_Lower, above 80 to 100 C_Lower, above 100
		/// D_Lower; a negative value returns KensaResultNone.
		/// </summary>
		private CommonDef.KensaResultType GTPCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.gGTP, _kensaResults[4].ItemCode, _kensaResults[4].HighStandard, _kensaResults[4].LowStandard);
			}

			if (gGTP >= 0 && gGTP <= 50)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (gGTP > 50 && gGTP <= 80)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (gGTP > 80 && gGTP <= 100)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (gGTP > 100)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example: gamma-GTP 90 is C_Lower, and (90 − 81) ÷ 19 × 10 ≈ 4.7 gives 4. The D band
		/// width 50.5 is half of 101.
		/// </summary>
		private double GTPCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[4])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 50;
					remainder = gGTP;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower:
					topRange = 29;
					remainder = gGTP - 51;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 19;
					remainder = gGTP - 81;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 50.5;
					remainder = gGTP - 101;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		#endregion

		#region 脂質検査
		/// <summary>
		/// Unlike the liver checks, these bands include their lower bound: 30 up to 150 is A, 150
		/// up to 200 B_Lower, 200 up to 400 C_Lower, below 30 D_Lower, and 400 or more D_Upper.
		/// </summary>
		private CommonDef.KensaResultType TGCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.TG, _kensaResults[6].ItemCode, _kensaResults[6].HighStandard, _kensaResults[6].LowStandard);
			}

			if (TG >= 30 && TG < 150)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (TG >= 150 && TG < 200)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (TG >= 200 && TG < 400)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (TG < 30)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}
			if (TG >= 400)
			{
				return CommonDef.KensaResultType.KensaResultD_Upper;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example: TG 180 is B_Lower, and (180 − 150) ÷ 49 × 10 ≈ 6.1 gives 6. TG 700 is D_Upper,
		/// and 300 ÷ 200 × 10 = 15 is capped to 9.
		/// </summary>
		private double TGCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[6])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 119; //30~149
					remainder = TG - 30;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower:
					topRange = 49;
					remainder = TG - 150;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 199;
					remainder = TG - 200;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 29;
					remainder = TG;
					break;
				case CommonDef.KensaResultType.KensaResultD_Upper:
					topRange = 200;
					remainder = TG - 400;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// Lifestyle bands: 140 up to 200 A, 200 up to 220 B_Lower, 220 up to 260 C_Lower, below
		/// 140 D_Lower, 260 or more D_Upper.
		/// </summary>
		private CommonDef.KensaResultType TCHCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.TCH, _kensaResults[5].ItemCode, _kensaResults[5].HighStandard, _kensaResults[5].LowStandard);
			}

			if (TCH >= 140 && TCH < 200)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (TCH >= 200 && TCH < 220)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (TCH >= 220 && TCH < 260)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (TCH < 140)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}
			if (TCH >= 260)
			{
				return CommonDef.KensaResultType.KensaResultD_Upper;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example: total cholesterol 240 is C_Lower, and (240 − 220) ÷ 39 × 10 ≈ 5.1 gives 5. A
		/// D_Lower value counts from 0, so 70 gives floor(70 ÷ 139 × 10) = 5.
		/// </summary>
		private double TCHCheckPercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[5])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 59; //140~199
					remainder = TCH - 140;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower:
					topRange = 19;
					remainder = TCH - 200;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 39;
					remainder = TCH - 220;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 139;
					remainder = TCH;
					break;
				case CommonDef.KensaResultType.KensaResultD_Upper:
					topRange = 130;
					remainder = TCH - 260;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// There is no B band here. 40 up to 120 is A, 30 up to 40 C_Lower, below 30 D_Lower, and
		/// 120 or more D_Upper.
		/// </summary>
		private CommonDef.KensaResultType HDLCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.HDL, _kensaResults[7].ItemCode, _kensaResults[7].HighStandard, _kensaResults[7].LowStandard);
			}

			if (HDL >= 40 && HDL < 120)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (HDL >= 30 && HDL < 40)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (HDL < 30)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}
			if (HDL >= 120)
			{
				return CommonDef.KensaResultType.KensaResultD_Upper;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example: HDL 60 is A, and (60 − 40) ÷ 79 × 10 ≈ 2.5 gives 2. HDL 35 is C_Lower, and (35
		/// − 30) ÷ 9 × 10 ≈ 5.6 gives 5.
		/// </summary>
		private double HDLCheckPercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[7])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 79; //40~119
					remainder = HDL - 40;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 9; //30~39
					remainder = HDL - 30;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower://0~29
					topRange = 29;
					remainder = HDL; //Min - 0
					break;
				case CommonDef.KensaResultType.KensaResultD_Upper://120～270
					topRange = 90;
					remainder = HDL - 180;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// Lifestyle bands: 60 up to 120 A, 120 up to 140 B_Lower, 140 up to 180 C_Lower, below 60
		/// D_Lower, 180 or more D_Upper.
		/// </summary>
		private CommonDef.KensaResultType LDLCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.LDL, _kensaResults[8].ItemCode, _kensaResults[8].HighStandard, _kensaResults[8].LowStandard);
			}

			if (LDL >= 60 && LDL < 120)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (LDL >= 120 && LDL < 140)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (LDL >= 140 && LDL < 180)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (LDL < 60)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}
			if (LDL >= 180)
			{
				return CommonDef.KensaResultType.KensaResultD_Upper;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example: LDL 150 is C_Lower, and (150 − 140) ÷ 39 × 10 ≈ 2.6 gives 2. LDL 225 is
		/// D_Upper, and (225 − 180) ÷ 90 × 10 = 5.
		/// </summary>
		private double LDLCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[8])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 59; //60~119
					remainder = LDL - 60;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower:
					topRange = 19; //120~139
					remainder = LDL - 120;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 39; //140~179
					remainder = LDL - 140;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 59; //MIN=0~59
					remainder = LDL; //0を起算点
					break;
				case CommonDef.KensaResultType.KensaResultD_Upper:
					topRange = 90; //180~270
					remainder = LDL - 180; //180を起算点
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		#endregion

		#region 尿酸検査
		/// <summary>
		/// The band names are used as they stand: below 2.1 is C_Lower, 7.6 up to 9 is C_Upper, and
		/// 9 or more is D_Lower, with 2.1 up to 7.1 A and 7.1 up to 7.6 B_Lower.
		/// </summary>
		private CommonDef.KensaResultType UACheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.UricAcid, _kensaResults[11].ItemCode, _kensaResults[11].HighStandard, _kensaResults[11].LowStandard);
			}

			if (UricAcid >= 2.1 && UricAcid < 7.1)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (UricAcid >= 7.1 && UricAcid < 7.6)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (UricAcid >= 7.6 && UricAcid < 9)
			{
				return CommonDef.KensaResultType.KensaResultC_Upper;
			}
			if (UricAcid < 2.1)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (UricAcid >= 9)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example: uric acid 8.0 is C_Upper, and (8.0 − 7.6) ÷ 1.3 × 10 ≈ 3.1 gives 3. The D band
		/// width of 4.5 is half of 9, so values from 13.5 up are capped at 9.
		/// </summary>
		private double UACheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[11])
			{
				case CommonDef.KensaResultType.KensaResultA: //2.1~7
					topRange = 4.9;
					remainder = UricAcid - 2.1;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower: //7.1 ~ 7.5
					topRange = 0.40000000000000036;
					remainder = UricAcid - 7.1;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower://～2
					topRange = 2;
					remainder = UricAcid;
					break;
				case CommonDef.KensaResultType.KensaResultC_Upper://7.6~9
					topRange = 1.3000000000000007;
					remainder = UricAcid - 7.6;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower://9～
					topRange = 4.5;
					remainder = UricAcid - 9;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		#endregion

		#region 腎機能検査
		/// <summary>
		/// Lifestyle bands: 8–20 A, below 8 B_Lower, above 20 to 24 B_Upper, above 24 to 25.5
		/// C_Lower, above 25.5 D_Lower.
		/// </summary>
		private CommonDef.KensaResultType BUNCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.UNBUN, _kensaResults[9].ItemCode, _kensaResults[9].HighStandard, _kensaResults[9].LowStandard);
			}

			if (UNBUN >= 8 && UNBUN <= 20)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (UNBUN < 8)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (UNBUN > 20 && UNBUN <= 24)
			{
				return CommonDef.KensaResultType.KensaResultB_Upper;
			}
			if (UNBUN > 24 && UNBUN <= 25.5)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (UNBUN > 25.5)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example: BUN 22 is B_Upper, and (22 − 20.1) ÷ 3.9 × 10 ≈ 4.9 gives 4. A value such as
		/// 20.05 is B_Upper but lies below 20.1, so it gets 0. The D width of 12.8 is half of 25.6.
		/// </summary>
		private double BUNCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[9])
			{
				case CommonDef.KensaResultType.KensaResultA://8~20
					topRange = 12; //8~20
					remainder = UNBUN - 8;
					break;
				case CommonDef.KensaResultType.KensaResultB_Lower://0~7
					topRange = 7.9;
					remainder = UNBUN; //Minを起算点
					break;
				case CommonDef.KensaResultType.KensaResultB_Upper:
					topRange = 3.8999999999999986;
					remainder = UNBUN - 20.1;
					break;
				case CommonDef.KensaResultType.KensaResultC_Lower:
					topRange = 1.3999999999999986;
					remainder = UNBUN - 24.1;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 12.8;
					remainder = UNBUN - 25.6;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// With Sex 0: 1 or less is A, above 1 and below 1.1 B_Lower, 1.1 up to 1.3 C_Lower, 1.3 or
		/// more D_Lower. Any other Sex uses 0.7, 0.8 and 1 as the same three limits. Only NaN
		/// reaches KensaResultNone in either branch.
		/// </summary>
		private CommonDef.KensaResultType CRTNCheckTypeValue()
		{
			if (this._isLifeStyleCategory == false)
			{
				return this.HighLowCheckTypeValue(this.Creatinine, _kensaResults[10].ItemCode, _kensaResults[10].HighStandard, _kensaResults[10].LowStandard);
			}

			//男性
			if (Sex == 0)
			{
				if (Creatinine <= 1)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				if (Creatinine > 1 && Creatinine < 1.1)
				{
					return CommonDef.KensaResultType.KensaResultB_Lower;
				}
				if (Creatinine >= 1.1 && Creatinine < 1.3)
				{
					return CommonDef.KensaResultType.KensaResultC_Lower;
				}
				if (Creatinine >= 1.3)
				{
					return CommonDef.KensaResultType.KensaResultD_Lower;
				}

				return CommonDef.KensaResultType.KensaResultNone;
			}

			//女性判定
			if (Creatinine <= 0.7)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (Creatinine > 0.7 && Creatinine < 0.8)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (Creatinine >= 0.8 && Creatinine < 1)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (Creatinine >= 1)
			{
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		/// <summary>
		/// Example for Sex 0: creatinine 1.2 is C_Lower, and (1.2 − 1.1) ÷ 0.19 × 10 ≈ 5.3 gives 5.
		/// The male D width of 0.65 is half of 1.3.
		/// </summary>
		private double CRTNCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			//男性
			if (Sex == 0)
			{
				switch (this.kensaResultTypes[10])
				{
					case CommonDef.KensaResultType.KensaResultA://〜1
						topRange = 1;
						remainder = Creatinine;
						break;
					case CommonDef.KensaResultType.KensaResultB_Lower:
						topRange = 0.08000000000000007;
						remainder = Creatinine - 1.01;
						break;
					case CommonDef.KensaResultType.KensaResultC_Lower:
						topRange = 0.18999999999999995;
						remainder = Creatinine - 1.1;
						break;
					case CommonDef.KensaResultType.KensaResultD_Lower:
						topRange = 0.65;
						remainder = Creatinine - 1.3;
						break;
					default:
						break;
				}
			}
			else
			{
				switch (this.kensaResultTypes[10])
				{
					case CommonDef.KensaResultType.KensaResultA:
						topRange = 0.7;
						remainder = Creatinine;
						break;
					case CommonDef.KensaResultType.KensaResultB_Lower:
						topRange = 0.08000000000000007;
						remainder = Creatinine - 1.01;
						break;
					case CommonDef.KensaResultType.KensaResultC_Lower:
						topRange = 0.18999999999999995;
						remainder = Creatinine - 1.1;
						break;
					case CommonDef.KensaResultType.KensaResultD_Lower:
						topRange = 0.5;
						remainder = Creatinine - 1;
						break;
					default:
						break;
				}
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		#endregion

		#region 糖尿病リスク検査
		/// <summary>
		/// When both the glucose slot (12) and the HbA1c slot (13) are enabled, the two are graded
		/// together with fixed limits, whatever _isLifeStyleCategory is. With only one enabled,
		/// that analyte's own Ex check decides, and that check does consult the mode. With neither
		/// enabled, the result is KensaResultNone.
		/// </summary>
		public CommonDef.KensaResultType HbA1CCheckTypeValue()
		{
			if (_kensaResults[12].IsEnable && _kensaResults[13].IsEnable)
			{
				//FPGとHbA1cの両検査

				// 1-未定義（空値）
				// 2-HbA1c（HbA1c；NGSP）＜5.6 かつ空腹時血糖（FPG）＜100の組み合わせ
				// 3-（100＜空腹時血糖（FPG)≦109あるいはHbA1c（HbA1c；NGSP)＜6）かつ空腹時血糖（FPG）＜126の組み合わせ
				if (BS < 100 && HbA1c < 5.6)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				else if (100 <= BS && BS < 110 && HbA1c < 6)
				{
					// The rules are tried in order and the first match wins. Example: BS 105 with
					// HbA1c 5.8 fails the A rule and matches here. BS 100 with HbA1c 5.5 also
					// lands here, because the A rule needs BS below 100.
					return CommonDef.KensaResultType.KensaResultB_Lower;
				}
				else if (BS <= 100 && 5.6 <= HbA1c && HbA1c < 6)
				{
					return CommonDef.KensaResultType.KensaResultB_Lower;
				}
				// 4-110≦空腹時血糖（FPG）＜126かつHbA1c（HbA1c；NGSP）＜6.5の組み合わせ
				// 5-（空腹時血糖（FPG）＞=126あるいは＜100）かつ（HbA1c（HbA1c；NGSP）≧6.5）
				// 6-未定義（HbA1c（HbA1c；NGSP）値なし）
				// 7-未定義（空腹時血糖（FPG）値なし）
				// 8-6.0≦HbA1c（HbA1c；NGSP）＜6.5
				else if (110 <= BS && BS < 126)
				{
					// Example: BS 130 with HbA1c 6.2 skips this glucose-only rule (130 is not
					// below 126) and matches the next one. BS 130 with HbA1c 7 matches none of the
					// C rules and ends at D_Lower.
					return CommonDef.KensaResultType.KensaResultC_Lower;
				}
				else if (6 <= HbA1c && HbA1c < 6.5)
				{
					return CommonDef.KensaResultType.KensaResultC_Lower;
				}
				else if (126 <= BS && HbA1c < 6.5)
				{
					return CommonDef.KensaResultType.KensaResultC_Lower;
				}
				else if (BS < 126 && 6.5 <= HbA1c)
				{
					return CommonDef.KensaResultType.KensaResultC_Lower;
				}
				else if (BS >= 126 && 6.5 <= HbA1c)
				{
					return CommonDef.KensaResultType.KensaResultD_Lower;
				}

				return CommonDef.KensaResultType.KensaResultNone;
			}
			else if (_kensaResults[12].IsEnable && _kensaResults[13].IsEnable == false)
			{
				return this.ExFPGCheckTypeValue();
			}
			else if (_kensaResults[12].IsEnable == false && _kensaResults[13].IsEnable)
			{
				return this.ExHbA1CCheckTypeValue();
			}
			return CommonDef.KensaResultType.KensaResultNone;
		}

		/// <summary>
		/// The band is chosen from the value itself rather than from the cache, using the same
		/// limits as the lifestyle branch of ExHbA1CCheckTypeValue. Example: HbA1c 6.0 falls in the
		/// 5.91–6.4 band, and (6.0 − 5.91) ÷ 0.49 × 10 ≈ 1.8 gives 1. The top width 3.205 is half
		/// of 6.41.
		/// </summary>
		private double HbA1CCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			if (HbA1c <= 5.5)
			{
				topRange = 5.5;
				remainder = HbA1c;
			}
			else if (HbA1c <= 5.9)
			{
				topRange = 0.39000000000000057;
				remainder = HbA1c - 5.51;
			}
			else if (HbA1c <= 6.4)
			{
				topRange = 0.4900000000000002;
				remainder = HbA1c - 5.91;
			}
			else
			{
				topRange = 3.205;
				remainder = HbA1c - 6.41;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}

		/// <summary>
		/// Lifestyle limits: 5.5 or less is A, up to 5.9 B_Lower, up to 6.4 C_Lower, anything
		/// higher D_Lower. Otherwise slot 13's standards decide. ConvertModelToListItem calls it
		/// for the HbA1c row's extra band, and HbA1CCheckTypeValue calls it when glucose is not
		/// enabled.
		/// </summary>
		public CommonDef.KensaResultType ExHbA1CCheckTypeValue()
		{
			if (this._isLifeStyleCategory)
			{
				//ガイドライン値
				if (HbA1c <= 5.5)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				if (HbA1c <= 5.9)
				{
					return CommonDef.KensaResultType.KensaResultB_Lower;
				}
				if (HbA1c <= 6.4)
				{
					return CommonDef.KensaResultType.KensaResultC_Lower;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}
			else
			{
				return this.HighLowCheckTypeValue(this.HbA1c, _kensaResults[13].ItemCode, _kensaResults[13].HighStandard, _kensaResults[13].LowStandard);
			}
		}

		/// <summary>
		/// The band is taken from BS directly, with the limits 99, 109 and 125. Example: BS 115
		/// gives (115 − 109.1) ÷ 15.9 × 10 ≈ 3.7, so 3. BS 90 gives 90 ÷ 99 × 10 ≈ 9.09, so 9. The
		/// top width 62.55 is half of 125.1.
		/// </summary>
		private double FPGCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			//ガイドライン値
			if (BS <= 99)
			{
				topRange = 99;
				remainder = BS;
			}
			else if (BS <= 109)
			{
				topRange = 9.900000000000006;
				remainder = BS - 99.1;
			}
			else if (BS <= 125)
			{
				topRange = 15.900000000000006;
				remainder = BS - 109.1;
			}
			else
			{
				topRange = 62.55;
				remainder = BS - 125.1;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}

		/// <summary>
		/// Lifestyle limits: 99 or less is A, up to 109 B_Lower, up to 125 C_Lower, higher D_Lower.
		/// Otherwise slot 12's standards decide. It serves the glucose row's extra band and the
		/// glucose-only case of the joint grade.
		/// </summary>
		public CommonDef.KensaResultType ExFPGCheckTypeValue()
		{
			if (this._isLifeStyleCategory)
			{
				//ガイドライン値
				if (BS <= 99)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				if (BS <= 109)
				{
					return CommonDef.KensaResultType.KensaResultB_Lower;
				}
				if (BS <= 125)
				{
					return CommonDef.KensaResultType.KensaResultC_Lower;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return HighLowCheckTypeValue(this.BS, _kensaResults[12].ItemCode, _kensaResults[12].HighStandard, _kensaResults[12].LowStandard);
		}
		#endregion
        private CommonDef.KensaResultType PyloriCheckTypeValue()
        {
            return CommonDef.KensaResultType.KensaResultNone;
        }
        private double PyloriCheckTypePercentageValue()
        {
            var topRange = 0.0; //表示レンジ
            var remainder = 0.0; //相対値
            var percentage = 0.0; //表示パーセンテージ

            if (topRange > 0 && remainder > 0)
            {
                percentage = Math.Floor((remainder / topRange) * 10);
            }

            if (percentage > 9)
            {
                percentage = 9;
            }

            return percentage;
        }
		#region 肝炎ウィルスチェック検査
        /// <summary>
        /// The fixed 0.3 cut-off applies in lifestyle mode and also whenever slot 14's HighStandard
        /// is negative; in that branch the only outcomes are A and D_Lower. Otherwise the slot's
        /// standards decide.
        /// </summary>
        private CommonDef.KensaResultType HBsAgCheckTypeValue()
        {
            if (this._isLifeStyleCategory || _kensaResults[14].HighStandard < 0)
            {
                if (HBsAg < 0.3)
                {
                    return CommonDef.KensaResultType.KensaResultA;
                }
                return CommonDef.KensaResultType.KensaResultD_Lower;
            }

            return HighLowCheckTypeValue(this.HBsAg, _kensaResults[14].ItemCode, _kensaResults[14].HighStandard, _kensaResults[14].LowStandard);
        }
        /// <summary>
        /// Example: HBsAg 0.2 is A, and 0.2 ÷ 0.29 × 10 ≈ 6.9 gives 6. A D_Lower value of 0.4 gives
        /// (0.4 − 0.3) ÷ 0.15 × 10 ≈ 6.7, so 6.
        /// </summary>
        private double HBsAgCheckTypePercentageValue()
        {
            var topRange = 0.0; //表示レンジ
            var remainder = 0.0; //相対値
            var percentage = 0.0; //表示パーセンテージ

            switch (this.kensaResultTypes[14])
            {
                case CommonDef.KensaResultType.KensaResultA:
                    topRange = 0.29;
                    remainder = HBsAg;
                    break;
                case CommonDef.KensaResultType.KensaResultD_Lower:
                    topRange = 0.15;
                    remainder = HBsAg - 0.3;
                    break;
                default:
                    break;
            }

            if (topRange > 0 && remainder > 0)
            {
                percentage = Math.Floor((remainder / topRange) * 10);
            }

            if (percentage > 9)
            {
                percentage = 9;
            }

            return percentage;
        }
        /// <summary>
        /// In lifestyle mode a value below 1 is A and anything else D_Lower; otherwise slot 15's
        /// standards decide.
        /// </summary>
        private CommonDef.KensaResultType HCVAbCheckTypeValue()
        {
			if (this._isLifeStyleCategory)
			{
				if (HCVAb < 1)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return HighLowCheckTypeValue(this.HCVAb, _kensaResults[15].ItemCode, _kensaResults[15].HighStandard, _kensaResults[15].LowStandard);
        }
        /// <summary>
        /// Example: HCVAb 0.3 gives 0.3 ÷ 0.9 × 10 ≈ 3.3, so 3. HCVAb 1.7 is D_Lower, and 0.7 ÷ 0.5
        /// × 10 = 14 is capped to 9.
        /// </summary>
        private double HCVAbCheckTypePercentageValue()
        {
            var topRange = 0.0; //表示レンジ
            var remainder = 0.0; //相対値
            var percentage = 0.0; //表示パーセンテージ

            switch (this.kensaResultTypes[15])
            {
                case CommonDef.KensaResultType.KensaResultA:
                    topRange = 0.9;
                    remainder = HCVAb;
                    break;
                case CommonDef.KensaResultType.KensaResultD_Lower:
                    topRange = 0.5;
                    remainder = HCVAb - 1;
                    break;
                default:
                    break;
            }

            if (topRange > 0 && remainder > 0)
            {
                percentage = Math.Floor((remainder / topRange) * 10);
            }

            if (percentage > 9)
            {
                percentage = 9;
            }

            return percentage;
        }
		#endregion
        #region 感染症検査
        /// <summary>
        /// In lifestyle mode the same cut-off of 1 as HCVAb applies; otherwise slot 16's standards
        /// decide.
        /// </summary>
        private CommonDef.KensaResultType TPAbCheckTypeValue()
        {
			if (this._isLifeStyleCategory)
			{
				if (TPAb < 1)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return HighLowCheckTypeValue(this.TPAb, _kensaResults[16].ItemCode, _kensaResults[16].HighStandard, _kensaResults[16].LowStandard);
        }
        /// <summary>
        /// Same widths as the HCVAb percentage. Example: TPAb 1.2 is D_Lower, and (1.2 − 1) ÷ 0.5 ×
        /// 10 ≈ 4 gives 3 or 4 depending on double rounding of 1.2 − 1, so values on a step edge
        /// can drop one step.
        /// </summary>
        private double TPAbCheckTypePercentageValue()
        {
            var topRange = 0.0; //表示レンジ
            var remainder = 0.0; //相対値
            var percentage = 0.0; //表示パーセンテージ

            switch (this.kensaResultTypes[16])
            {
                case CommonDef.KensaResultType.KensaResultA:
                    topRange = 0.9;
                    remainder = TPAb;
                    break;
                case CommonDef.KensaResultType.KensaResultD_Lower:
                    topRange = 0.5;
                    remainder = TPAb - 1;
                    break;
                default:
                    break;
            }

            if (topRange > 0 && remainder > 0)
            {
                percentage = Math.Floor((remainder / topRange) * 10);
            }

            if (percentage > 9)
            {
                percentage = 9;
            }

            return percentage;
        }
        /// <summary>
        /// In lifestyle mode a value below 1 is A and anything else D_Lower; otherwise slot 17's
        /// standards decide.
        /// </summary>
        private CommonDef.KensaResultType HIVAgAbCheckTypeValue()
        {
            if (this._isLifeStyleCategory)
            {
                if (HIVAgAb < 1)
                {
                    return CommonDef.KensaResultType.KensaResultA;
                }
                return CommonDef.KensaResultType.KensaResultD_Lower;
            }

            return HighLowCheckTypeValue(this.HIVAgAb, _kensaResults[17].ItemCode, _kensaResults[17].HighStandard, _kensaResults[17].LowStandard);
        }
        /// <summary>
        /// Example: HIVAgAb 0.6 is A, and 0.6 ÷ 0.9 × 10 ≈ 6.7 gives 6.
        /// </summary>
        private double HIVAgAbCheckTypePercentageValue()
        {
            var topRange = 0.0; //表示レンジ
            var remainder = 0.0; //相対値
            var percentage = 0.0; //表示パーセンテージ

            switch (this.kensaResultTypes[17])
            {
                case CommonDef.KensaResultType.KensaResultA:
                    topRange = 0.9;
                    remainder = HIVAgAb;
                    break;
                case CommonDef.KensaResultType.KensaResultD_Lower:
                    topRange = 0.5;
                    remainder = HIVAgAb - 1;
                    break;
                default:
                    break;
            }

            if (topRange > 0 && remainder > 0)
            {
                percentage = Math.Floor((remainder / topRange) * 10);
            }

            if (percentage > 9)
            {
                percentage = 9;
            }

            return percentage;
        }
		#endregion

		#region 腫瘍マーカー検査
        /// <summary>
        /// In lifestyle mode, 10 or less is A and anything higher D_Lower; otherwise slot 18's
        /// standards decide.
        /// </summary>
        private CommonDef.KensaResultType AFPCheckTypeValue()
        {
			if (this._isLifeStyleCategory)
			{
				if (this.AFP <= 10)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return HighLowCheckTypeValue(this.AFP, _kensaResults[18].ItemCode, _kensaResults[18].HighStandard, _kensaResults[18].LowStandard);
        }
        /// <summary>
        /// Example: AFP 12 is D_Lower, and (12 − 10.1) ÷ 5.05 × 10 ≈ 3.8 gives 3. The width 5.05 is
        /// half of 10.1.
        /// </summary>
        private double AFPCheckTypePercentageValue()
        {
            var topRange = 0.0; //表示レンジ
            var remainder = 0.0; //相対値
            var percentage = 0.0; //表示パーセンテージ

            switch (this.kensaResultTypes[18])
            {
                case CommonDef.KensaResultType.KensaResultA:
                    topRange = 10;
                    remainder = this.AFP;
                    break;
                case CommonDef.KensaResultType.KensaResultD_Lower:
                    topRange = 5.05;
                    remainder = this.AFP - 10.1;
                    break;
                default:
                    break;
            }

            if (topRange > 0 && remainder > 0)
            {
                percentage = Math.Floor((remainder / topRange) * 10);
            }

            if (percentage > 9)
            {
                percentage = 9;
            }

            return percentage;
        }
		/// <summary>
		/// In lifestyle mode, 5 or less is A and anything higher D_Lower; otherwise slot 19's
		/// standards decide.
		/// </summary>
		private CommonDef.KensaResultType CEACheckTypeValue()
		{
			if (this._isLifeStyleCategory)
			{
				if (this.CEA <= 5)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return HighLowCheckTypeValue(this.CEA, _kensaResults[19].ItemCode, _kensaResults[19].HighStandard, _kensaResults[19].LowStandard);
		}
		private double CEACheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[19])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 5;
					remainder = this.CEA - 8;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 2.55;
					remainder = this.CEA - 5.1;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// In lifestyle mode, 4 or less is A and anything higher D_Lower; otherwise slot 20's
		/// standards decide.
		/// </summary>
		private CommonDef.KensaResultType PSACheckTypeValue()
		{
            if (this._isLifeStyleCategory)
            {
                if (PSA <= 4)
                {
                    return CommonDef.KensaResultType.KensaResultA;
                }
                return CommonDef.KensaResultType.KensaResultD_Lower;
            }

			return HighLowCheckTypeValue(this.PSA, _kensaResults[20].ItemCode, _kensaResults[20].HighStandard, _kensaResults[20].LowStandard);
		}
		/// <summary>
		/// Example: PSA 3 is A, and 3 ÷ 4 × 10 = 7.5 gives 7. PSA 5 is D_Lower, and (5 − 4.1) ÷
		/// 2.05 × 10 ≈ 4.4 gives 4.
		/// </summary>
		private double PSACheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[20])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 4;
					remainder = this.PSA;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 2.05;
					remainder = this.PSA - 4.1;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// In lifestyle mode, 37 or less is A and anything higher D_Lower; otherwise slot 21's
		/// standards decide.
		/// </summary>
		private CommonDef.KensaResultType CA19_9CheckTypeValue()
		{
			if (this._isLifeStyleCategory)
			{
				if (this.CA19_9 <= 37)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return HighLowCheckTypeValue(this.CA19_9, _kensaResults[21].ItemCode, _kensaResults[21].HighStandard, _kensaResults[21].LowStandard);
		}
		/// <summary>
		/// Example: CA19-9 50 is D_Lower, and (50 − 37.1) ÷ 18.55 × 10 ≈ 6.95 gives 6.
		/// </summary>
		private double CA19_9CheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[21])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 37;
					remainder = this.CA19_9;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 18.55;
					remainder = this.CA19_9 - 37.1;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// In lifestyle mode, 35 or less is A and anything higher D_Lower; otherwise slot 22's
		/// standards decide.
		/// </summary>
		private CommonDef.KensaResultType CA125CheckTypeValue()
		{
			if (this._isLifeStyleCategory)
			{
				if (this.CA125 <= 35)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return HighLowCheckTypeValue(this.CA125, _kensaResults[22].ItemCode, _kensaResults[22].HighStandard, _kensaResults[22].LowStandard);
		}
		private double CA125CheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[22])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 35;
					remainder = this.CA125 - 35;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 17.55;
					remainder = this.CA125 - 35.1;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		/// <summary>
		/// In lifestyle mode, 23.5 or less is A and anything higher D_Lower; otherwise slot 23's
		/// standards decide.
		/// </summary>
		private CommonDef.KensaResultType CA15_3CheckTypeValue()
		{
			if (this._isLifeStyleCategory)
			{
				if (this.CA15_3 <= 23.5)
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			return HighLowCheckTypeValue(this.CA15_3, _kensaResults[23].ItemCode, _kensaResults[23].HighStandard, _kensaResults[23].LowStandard);
		}
		/// <summary>
		/// Example: CA15-3 30 is D_Lower, and (30 − 23.6) ÷ 11.8 × 10 ≈ 5.4 gives 5. The width 11.8
		/// is half of 23.6.
		/// </summary>
		private double CA15_3CheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			switch (this.kensaResultTypes[23])
			{
				case CommonDef.KensaResultType.KensaResultA:
					topRange = 23.5;
					remainder = this.CA15_3;
					break;
				case CommonDef.KensaResultType.KensaResultD_Lower:
					topRange = 11.8;
					remainder = this.CA15_3 - 23.6;
					break;
				default:
					break;
			}

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}
		#endregion

		#region 高低数値入力タイプ
		/// <summary>
		/// Both standards are rounded by GetRoundUpValue for the item's code, while the value is
		/// compared unrounded. A positive low gives a two-sided range. Otherwise only the high
		/// limit is checked, and a value above it returns D_Lower. Example: high 40 and low 10 give
		/// 55 → D_Upper, 5 → D_Lower, 40 → A; with high 40 and low 0, 55 gives D_Lower.
		/// </summary>
		private CommonDef.KensaResultType HighLowCheckTypeValue(double value, string itemCode, double high, double low)
		{
			var code = CommonDef.ItemNameToCode(itemCode);

			if (low > 0)
			{
				if (value <= CommonDef.GetRoundUpValue(code, high) && value >= CommonDef.GetRoundUpValue(code, low))
				{
					return CommonDef.KensaResultType.KensaResultA;
				}
				if (value > CommonDef.GetRoundUpValue(code, high))
				{
					return CommonDef.KensaResultType.KensaResultD_Upper;
				}
				return CommonDef.KensaResultType.KensaResultD_Lower;
			}

			if (value <= CommonDef.GetRoundUpValue(code, high))
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			return CommonDef.KensaResultType.KensaResultD_Lower;
		}
		/// <summary>
		/// Grades the HBP/LBP pair with fixed limits, ignoring _isLifeStyleCategory and the slot
		/// standards; rules are tried in order and the first match wins. Example: HBP 150 with LBP
		/// 95 gives C_Lower, and HBP 170 with LBP 95 gives C_Upper. HBP 135 with LBP 82 matches no
		/// rule and returns KensaResultNone.
		/// </summary>
		private CommonDef.KensaResultType BPCheckTypeValue()
		{
			if (80 <= LBP && LBP <= 84 && 120 <= HBP && HBP <= 129)
			{
				return CommonDef.KensaResultType.KensaResultA;
			}
			if (84 < LBP && LBP <= 89 && 129 < HBP && HBP <= 139)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			// Either pressure below its A floor yields B_Lower. This rule is checked before the C
			// rules, so HBP 150 with LBP 75 returns B_Lower.
			if (LBP < 80 || HBP < 120)
			{
				return CommonDef.KensaResultType.KensaResultB_Lower;
			}
			if (89 < LBP && LBP <= 99 && 139 < HBP && HBP <= 159)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (99 < LBP)
			{
				return CommonDef.KensaResultType.KensaResultC_Lower;
			}
			if (159 < HBP)
			{
				return CommonDef.KensaResultType.KensaResultC_Upper;
			}

			return CommonDef.KensaResultType.KensaResultNone;
		}
		private double BPCheckTypePercentageValue()
		{
			var topRange = 0.0; //表示レンジ
			var remainder = 0.0; //相対値
			var percentage = 0.0; //表示パーセンテージ

			if (topRange > 0 && remainder > 0)
			{
				percentage = Math.Floor((remainder / topRange) * 10);
			}

			if (percentage > 9)
			{
				percentage = 9;
			}

			return percentage;
		}

		#endregion

		#endregion
	}
}
