namespace QuameTix
{
    public enum FileValidation
    {
        IDLE,
        WAITING,
        OK,
        NOT_RECEIVED,
        ERROR
    }
}
