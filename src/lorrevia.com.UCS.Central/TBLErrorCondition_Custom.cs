/*
 * Holds the settings of a custom measurement watch condition and checks measured values against
 * them. All settings are stored in the base class's single ErrorConditionValue string. Each
 * constructor lets the base fill that string first; SetErrorConditionValue then unpacks it into
 * the properties. GetErrorConditionValue, registered with the base through SetCallBack, packs the
 * properties back in the same five-slot order. The condition list sits inside one of those slots
 * as a Plain-style BSTRX of per-member strings made by CustomConditionMember, and CheckCondition
 * returns true as soon as any enabled member matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lorrevia.com.UCS.Central
{
    /// <summary>コンソールコマンド監視条件(カスタム)</summary>
    public class TBLErrorCondition_Custom : TBLErrorCondition
    {
        /// <summary>カスタム計測項目コード</summary>
        public string CustomWatchCD { get; set; }

        /// <summary>条件分岐判定を使用するか</summary>
        public bool UseConditional { get; set; }

        /// <summary>条件分岐判定配列</summary>
        public CustomConditionMember[] CustomConditionMembers { get; set; }

        /// <summary>条件分岐判定配列(文字列)</summary>
        protected string CustomConditionStrings
        {
            get
            {
                // One slot per member, in array order, so the setter rebuilds the members in the
                // same order.
                Bridge.Common.BSTRX lbstrx = new Bridge.Common.BSTRX(CustomConditionMembers.Length);
                for(int i = 0; i < CustomConditionMembers.Length; i++)
                {
                    // EncodeString turns one member into a four-slot Plain string, which becomes a
                    // single slot here.
                    lbstrx[i] = CustomConditionMembers[i].EncodeString;
                }
                return lbstrx.Plain;
            }
            set
            {
                // Null or empty input gives a zero-length array rather than null, so the getter
                // and CheckCondition can still loop over it.
                if (String.IsNullOrEmpty(value))
                {
                    CustomConditionMembers = new CustomConditionMember[0];
                    return;
                }
                List<CustomConditionMember> lmembers = new List<CustomConditionMember>();
                Bridge.Common.BSTRX lbstrx = new Bridge.Common.BSTRX(value, Bridge.Common.BSTRX.StringStyle.Plain);
                // Each item must have the shape EncodeString produces. A malformed item makes the
                // CustomConditionMember constructor throw from bool.Parse, int.Parse or
                // float.Parse.
                foreach (string istr in lbstrx.Items)
                {
                    lmembers.Add(new CustomConditionMember(istr));
                }
                // Replaces the whole array; the new members are not merged with earlier ones.
                CustomConditionMembers = lmembers.ToArray();
            }
        }

        /// <summary>計測停止時間を使用するか</summary>
        public bool UseLimit { get; set; }

        /// <summary>計測停止時間(分)</summary>
        public int LimitMinutes { get; set; }

        /// <summary>コンストラクター</summary>
        public TBLErrorCondition_Custom() : base(ErrorConditionTypeCode.Custom) 
        {
            // Runs after the base constructor has finished, so ErrorConditionValue already holds
            // what the base set; an empty value yields the defaults.
            SetErrorConditionValue();
            // Registers GetErrorConditionValue, which rebuilds ErrorConditionValue from the
            // current property values, with the base class.
            SetCallBack(GetErrorConditionValue);
        }

        /// <summary>コンストラクター(DBの現在行データ)</summary>
        /// <param name="inSqlReader">resultsetの現在行にポジションしているSqlDataReader</param>
        public TBLErrorCondition_Custom(System.Data.SqlClient.SqlDataReader inSqlReader) : base(inSqlReader) 
        {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        /// <summary>コンストラクター(エンコード文字列から作成)</summary>
        /// <param name="inEncodeString">EncodeStringで取得できる文字列</param>
        public TBLErrorCondition_Custom(string inEncodeString) : base(inEncodeString) 
        {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        /// <summary>リポジトリから設定値を取得</summary>
        private void SetErrorConditionValue()
        {
            // An empty stored value means nothing is configured. The defaults are: conditional
            // checks on, no conditions, and a 15-minute stop limit in force.
            if (ErrorConditionValue.Length == 0)
            {
                CustomWatchCD = string.Empty;
                UseConditional = true;
                CustomConditionStrings = string.Empty;
                UseLimit = true;
                LimitMinutes = 15;
                return;
            }
            // Slot order 0 to 4 must match GetErrorConditionValue exactly. bool.Parse and
            // int.Parse throw if a slot does not hold the text written there.
            Bridge.Common.BSTRX lbstrx = new Bridge.Common.BSTRX(ErrorConditionValue, Bridge.Common.BSTRX.StringStyle.Base64Extension);
            CustomWatchCD = lbstrx[0];
            UseConditional = bool.Parse(lbstrx[1]);
            // Assigning through the property setter decodes slot 2 into CustomConditionMembers.
            CustomConditionStrings = lbstrx[2];
            UseLimit = bool.Parse(lbstrx[3]);
            LimitMinutes = int.Parse(lbstrx[4]);
        }

        /// <summary>リポジトリへ設定値を設定</summary>
        private void GetErrorConditionValue()
        {
            // Five slots in the order SetErrorConditionValue reads them. The bools and the int are
            // written with ToString so that bool.Parse and int.Parse can read them back.
            Bridge.Common.BSTRX lbstrx = new Bridge.Common.BSTRX(5);
            lbstrx[0] = CustomWatchCD;
            lbstrx[1] = UseConditional.ToString();
            // Re-encodes the current member array through the property getter.
            lbstrx[2] = CustomConditionStrings;
            lbstrx[3] = UseLimit.ToString();
            lbstrx[4] = LimitMinutes.ToString();
            ErrorConditionValue = lbstrx.Base64Extension;
        }

        /// <summary>
        /// 指定の値が監視条件を満たすかを返す
        /// </summary>
        /// <param name="inCustomValue_Average">平均値</param>
        /// <param name="inCustomValue_Minimum">最小値</param>
        /// <param name="inCustomValue_Maximum">最大値</param>
        /// <returns>いずれかの有効な条件を満たす場合true</returns>
        public bool CheckCondition(float inCustomValue_Average, float inCustomValue_Minimum, float inCustomValue_Maximum)
        {
            // Conditions are ORed: the first enabled member that matches returns true. Disabled
            // members are skipped, and an empty array or no match gives false.
            foreach(CustomConditionMember icondition in CustomConditionMembers)
            {
                if (icondition.Enable)
                {
                    float lvalue;
                    // Any target other than Average or Minimum compares the maximum, including an
                    // int cast to an unnamed enum value.
                    if (icondition.ConditionalTarget == ConditionalTargetCode.Average)
                    {
                        lvalue = inCustomValue_Average;
                    } 
                    else if (icondition.ConditionalTarget == ConditionalTargetCode.Minimum)
                    {
                        lvalue = inCustomValue_Minimum;
                    }
                    else
                    {
                        lvalue = inCustomValue_Maximum;
                    }

                    // Example: a member Maximum/Greater/80 with a maximum of 85.5 returns true
                    // here. With a maximum of exactly 80 it does not, though GreaterEqual would.
                    if(icondition.ConditionalOperator == ConditionalOperatorCode.Greater)
                    {
                        if (lvalue > icondition.ConditionalValue)
                        {
                            return true;
                        }
                    }
                    else if (icondition.ConditionalOperator == ConditionalOperatorCode.GreaterEqual)
                    {
                        if (lvalue >= icondition.ConditionalValue)
                        {
                            return true;
                        }
                    }
                    else if (icondition.ConditionalOperator == ConditionalOperatorCode.Equal)
                    {
                        // Exact float equality: a value that differs only in its last bits does
                        // not match.
                        if (lvalue == icondition.ConditionalValue)
                        {
                            return true;
                        }
                    }
                    else if (icondition.ConditionalOperator == ConditionalOperatorCode.LessEqual)
                    {
                        if (lvalue <= icondition.ConditionalValue)
                        {
                            return true;
                        }
                    }
                    else if (icondition.ConditionalOperator == ConditionalOperatorCode.Less)
                    {
                        if (lvalue < icondition.ConditionalValue)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Any operator not named above falls through to this inequality test.
                        if (lvalue != icondition.ConditionalValue)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

    }

    /// <summary>
    /// One entry of the custom condition list (enabled flag, target, operator, threshold),
    /// converted to and from a four-slot Plain-style string.
    /// </summary>
    public class CustomConditionMember
    {
        public bool Enable { get; set; }
        public ConditionalTargetCode ConditionalTarget { get; set; }
        public ConditionalOperatorCode ConditionalOperator { get; set; }
        public float ConditionalValue { get;set; }

        /// <summary>
        /// Defaults: enabled, comparing the average for equality with zero.
        /// </summary>
        public CustomConditionMember()
        {
            Enable = true;
            ConditionalTarget = ConditionalTargetCode.Average;
            ConditionalOperator = ConditionalOperatorCode.Equal;
            ConditionalValue = 0.0F;
        }

        public CustomConditionMember(string inEncodeString)
        {
            EncodeString = inEncodeString;
        }

        public string EncodeString
        {
            get
            {
                // Enums are stored as their int values. ConditionalValue uses float.ToString,
                // which follows the current culture, as does float.Parse in the setter.
                Bridge.Common.BSTRX lbstrx = new Bridge.Common.BSTRX(4);
                lbstrx[0] = Enable.ToString();
                lbstrx[1] = ((int)ConditionalTarget).ToString();
                lbstrx[2] = ((int)ConditionalOperator).ToString();
                lbstrx[3] = ConditionalValue.ToString();
                return lbstrx.Plain;
            }
            private set
            {
                // The enum ints get no range check: an unnamed value is stored as-is, and
                // CheckCondition then treats it as Maximum or as the inequality test.
                Bridge.Common.BSTRX lbstrx = new Bridge.Common.BSTRX(value, Bridge.Common.BSTRX.StringStyle.Plain);
                Enable = bool.Parse(lbstrx[0]);
                ConditionalTarget = (ConditionalTargetCode)int.Parse(lbstrx[1]);
                ConditionalOperator = (ConditionalOperatorCode)int.Parse(lbstrx[2]);
                ConditionalValue = float.Parse(lbstrx[3]);
            }
        }

    }
}
