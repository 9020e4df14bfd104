namespace DeviceManagement.LibMtp
{
    internal unsafe struct Error
    {
        /// <summary>
        /// Error nodes form a native linked list; Next is null on the last node.
        /// </summary>
        public ErrorCode ErrorCode;    /* The error code 0..N for the N errors in the library */
        public char* ErrorText;        /* Descriptive textual description of the error */
        public Error* Next;            /* Pointer to aonther error in a linked list */
    }
}
