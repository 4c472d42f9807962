/*
 * Kinds of action failure, serialized by name in ActionErrorResponse.
 */
namespace Velrilin.Attachments.JsonUtilities.ActionModels
{
    public enum ActionErrorResponseCode
    {
        BadRequest,

        Unauthorized,

        NotFound,

        UserDefined,

        UnexpectedError
    }
}
