/*
 * Carries one member's record as mutable properties over private fields, with no behaviour beyond
 * the setters. Most string setters store null when given null or an empty string, so a field that
 * starts as string.Empty reads back as null after any empty assignment, while DiscountPercent and
 * UserGradeName store values as given. Numeric properties copy values through without range
 * checks, and the Birthday setter collapses every date in year 1 to DateTime.MinValue. Code
 * reading these strings therefore meets both null and empty, depending on whether the property was
 * ever set.
 */
using System;
namespace BizLib.Common.Business
{
    /// <summary>
    /// Holds fields only; no property reads another, so they can be set in any order.
    /// </summary>
    public class Member//会员信息
    {
        /// <summary>
        /// Starts as string.Empty but becomes null through MeberId once a null or empty value is
        /// assigned; the same holds for every string field below whose setter tests IsNullOrEmpty.
        /// </summary>
        private string m_strMemberId = string.Empty;
        /// <summary>
        /// -1 is what UserGrade reports until a grade is assigned; the setter accepts any int, so
        /// -1 can also be set explicitly.
        /// </summary>
        private int m_nUserGrade = -1;
        /// <summary>
        /// Kept as a string rather than a number, and its setter keeps an empty string as empty
        /// instead of turning it into null.
        /// </summary>
        private string m_strDiscountPercent = string.Empty;
        private string m_strUserGradeName = string.Empty;
        private string m_strMemberName = string.Empty;
        private string m_strSex = string.Empty;
        private string m_strIdCardType = string.Empty;
        private string m_strIDCardNo = string.Empty;
        private string m_strMemberTel = string.Empty;
        private string m_strMobile = string.Empty;
        private string m_strMail = string.Empty;
        private string m_strQQ = string.Empty;
        /// <summary>
        /// Bonus, Balance and LeaveDealTimes start at zero by default and accept negative values,
        /// since their setters do no checks.
        /// </summary>
        private int m_nBonus;
        /// <summary>
        /// Balance is a float, so decimal amounts may not be held exactly; for example 0.1 has no
        /// exact float form.
        /// </summary>
        private float m_fBalance;
        private int m_nLeaveDealTimes;
        /// <summary>
        /// Unlike the other string fields this one has no initializer, so Password returns null
        /// until set, and setting it to empty also yields null.
        /// </summary>
        private string m_strPassword;
        /// <summary>
        /// Defaults to default(DateTime), which equals DateTime.MinValue, the same value the
        /// Birthday setter stores for year-1 dates.
        /// </summary>
        private DateTime m_dtBirthday;
        private string m_strCompany = string.Empty;
        private string m_strAddress = string.Empty;
        private string m_strCustomC1 = string.Empty;
        private string m_strCustomC2 = string.Empty;
        private string m_strCustomC3 = string.Empty;
        private string m_strCustomC4 = string.Empty;
        private string m_strComment = string.Empty;
        private string m_strMemberState = string.Empty;

        public string MeberId
        {
            set
            {
                // Assigning "" stores null, so code that sets an empty ID and reads it back gets
                // null, not "".
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strMemberId = null;
                }
                else
                {
                    m_strMemberId = value;
                }
            }
            get
            {
                return m_strMemberId;
            }
        }
        /// <summary>
        /// Pass-through property; nothing here keeps UserGrade, UserGradeName and DiscountPercent
        /// in step with one another.
        /// </summary>
        public int UserGrade
        {
            get
            {
                return m_nUserGrade;
            }
            set
            {
                m_nUserGrade = value;
            }
        }
        public string DiscountPercent
        {
            get
            {
                return m_strDiscountPercent;
            }
            set
            {
                m_strDiscountPercent = value;
            }
        }
        /// <summary>
        /// Like DiscountPercent, an empty name is stored as empty, not null.
        /// </summary>
        public string UserGradeName
        {
            get
            {
                return m_strUserGradeName;
            }
            set
            {
                m_strUserGradeName = value;
            }
        }
        public string MemberName
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strMemberName = null;
                }
                else
                {
                    m_strMemberName = value;
                }
            }
            get
            {
                return m_strMemberName;
            }
        }
        public string Sex
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strSex = null;
                }
                else
                {
                    m_strSex = value;
                }
            }
            get
            {
                return m_strSex;
            }
        }
        public string IdCardType
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strIdCardType = null;
                }
                else
                {
                    m_strIdCardType = value;
                }
            }
            get
            {
                return m_strIdCardType;
            }
        }
        public string IDCardNo
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strIDCardNo = null;
                }
                else
                {
                    m_strIDCardNo = value;
                }
            }
            get
            {
                return m_strIDCardNo;
            }
        }
        /// <summary>
        /// MemberTel and Mobile are separate fields with the same null-on-empty rule; no format or
        /// digit check is applied.
        /// </summary>
        public string MemberTel
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strMemberTel = null;
                }
                else
                {

                    m_strMemberTel = value;
                }
            }
            get
            {
                return m_strMemberTel;
            }
        }
        public string Mobile
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strMobile = null;
                }
                else
                {

                    m_strMobile = value;
                }
            }
            get
            {
                return m_strMobile;
            }
        }
        /// <summary>
        /// No address format check is made; any non-empty string is stored as given.
        /// </summary>
        public string Mail
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strMail = null;
                }
                else
                {
                    m_strMail = value;
                }
            }
            get
            {
                return m_strMail;
            }
        }
        public string QQ
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strQQ = null;
                }
                else
                {
                    m_strQQ = value;
                }
            }
            get
            {
                return m_strQQ;
            }
        }
        public int Bonus
        {
            get
            {
                return m_nBonus;
            }
            set
            {
                m_nBonus = value;
            }
        }

        public float Balance
        {
            get
            {
                return m_fBalance;
            }
            set
            {
                m_fBalance = value;
            }
        }

        public int LeaveDealTimes
        {
            get
            {
                return m_nLeaveDealTimes;
            }
            set
            {
                m_nLeaveDealTimes = value;
            }
        }
        /// <summary>
        /// Returns exactly what was stored; this class applies no transformation to the value.
        /// </summary>
        public string Password
        {
            get
            {
                return m_strPassword;
            }
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strPassword = null;
                }
                else
                {
                    m_strPassword = value;
                }
            }
        }

        public DateTime Birthday
        {
            set
            {
                // Only the year is tested: any value in year 1, for example 0001-12-31, is
                // replaced by DateTime.MinValue (0001-01-01 00:00:00), while 0002-01-01 is stored
                // unchanged.
                if( value.Year <= 1 )//是否超过公元元年
                {
                    m_dtBirthday = DateTime.MinValue;
                }
                else
                {
                    m_dtBirthday = value;
                }
            }
            get
            {
                return m_dtBirthday;
            }
        }
        public string Company
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strCompany = null;
                }
                else
                {
                    m_strCompany = value;
                }
            }
            get
            {
                return m_strCompany;
            }
        }
        public string Address
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strAddress = null;
                }
                else
                {
                    m_strAddress = value;
                }
            }
            get
            {
                return m_strAddress;
            }
        }
        /// <summary>
        /// The four custom fields share the null-on-empty rule and carry no meaning defined in this
        /// class.
        /// </summary>
        public string CustomC1
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strCustomC1 = null;
                }
                else
                {
                    m_strCustomC1 = value;
                }
            }
            get
            {
                return m_strCustomC1;
            }
        }
        public string CustomC2
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strCustomC2 = null;
                }
                else
                {
                    m_strCustomC2 = value;
                }
            }
            get
            {
                return m_strCustomC2;
            }
        }
        public string CustomC3
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strCustomC3 = null;
                }
                else
                {
                    m_strCustomC3 = value;
                }
            }
            get
            {
                return m_strCustomC3;
            }
        }
        public string CustomC4
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strCustomC4 = null;
                }
                else
                {
                    m_strCustomC4 = value;
                }
            }
            get
            {
                return m_strCustomC4;
            }
        }
        public string Comment
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strComment = null;
                }
                else
                {
                    m_strComment = value;
                }
            }
            get
            {
                return m_strComment;
            }
        }
        /// <summary>
        /// MemberState is a free string; no set of allowed states is checked here.
        /// </summary>
        public string MemberState
        {
            set
            {
                if( string.IsNullOrEmpty( value ) )
                {
                    m_strMemberState = null;
                }
                else
                {
                    m_strMemberState = value;
                }
            }
            get
            {
                return m_strMemberState;
            }
        }
    }
}
