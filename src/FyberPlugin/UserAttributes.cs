namespace FyberPlugin
{
    /// <summary>
    /// User internet connection type
    /// </summary>
    public enum UserConnection
    {
        /// <summary>
        /// User uses WIFI
        /// </summary>
        wifi,
        /// <summary>
        /// User uses 3G
        /// </summary>
        three_g
    }

    /// <summary>
    /// User's education
    /// </summary>
    public enum UserEducation
    {
        /// <summary>
        /// Other
        /// </summary>
        other,

        /// <summary>
        /// No education
        /// </summary>
        none,

        /// <summary>
        /// High school
        /// </summary>
        high_school,

        /// <summary>
        /// In college
        /// </summary>
        in_college,

        /// <summary>
        /// Some college
        /// </summary>
        some_college,

        /// <summary>
        /// Associates degree
        /// </summary>
        associates,

        /// <summary>
        /// Bachelors degree
        /// </summary>
        bachelors,

        /// <summary>
        /// Masters degree
        /// </summary>
        masters,

        /// <summary>
        /// Doctorate degree
        /// </summary>
        doctorate
    }

    /// <summary>
    /// User's ethnicity
    /// </summary>
    public enum UserEthnicity
    {
        /// <summary>
        /// Asian
        /// </summary>
        asian,

        /// <summary>
        /// Black
        /// </summary>
        black,

        /// <summary>
        /// Hispanic
        /// </summary>
        hispanic,

        /// <summary>
        /// Indian
        /// </summary>
        indian,

        /// <summary>
        /// Middle eastern
        /// </summary>
        middle_eastern,

        /// <summary>
        /// Native american
        /// </summary>
        native_american,

        /// <summary>
        /// Pacific islander
        /// </summary>
        pacific_islander,

        /// <summary>
        /// White
        /// </summary>
        white,

        /// <summary>
        /// Other
        /// </summary>
        other
    }

    /// <summary>
    /// User's gender
    /// </summary>
    public enum UserGender
    {
        /// <summary>
        /// Male
        /// </summary>
        male,

        /// <summary>
        /// Female
        /// </summary>
        female,

        /// <summary>
        /// Other
        /// </summary>
        other
    }

    /// <summary>
    /// User's marital status
    /// </summary>
    public enum UserMaritalStatus
    {
        /// <summary>
        /// Single
        /// </summary>
        single,

        /// <summary>
        /// In a relationship
        /// </summary>
        relationship,

        /// <summary>
        /// Married
        /// </summary>
        married,

        /// <summary>
        /// Divorced
        /// </summary>
        divorced,

        /// <summary>
        /// Engaged
        /// </summary>
        engaged
    }

    /// <summary>
    /// User's sexual orientation
    /// </summary>
    public enum UserSexualOrientation
    {
        /// <summary>
        /// Straight
        /// </summary>
        straight,

        /// <summary>
        /// Bisexual
        /// </summary>
        bisexual,

        /// <summary>
        /// Gay
        /// </summary>
        gay,

        /// <summary>
        /// Unknown
        /// </summary>
        unknown
    }
}
