#region public enum



#endregion public enum
