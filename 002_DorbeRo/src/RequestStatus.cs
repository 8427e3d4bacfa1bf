    /// <summary>
    /// Request statuses with explicit numbers from Ok = 0 through Attached = 5.
    /// </summary>
    public enum RequestStatus
    {
        Ok = 0,       
        Error = 1,    
        Created = 2, 
        Conflict = 3, 
        Exist = 4,    
        Attached = 5, 
    }
