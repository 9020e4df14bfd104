using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// Response object from the GetAntStickStatus()-method.
   /// </summary>
   public class GetAntStickStatusResponse
   {
      /// <summary>
      /// Holds the status passed in at construction; it does not track later changes.
      /// </summary>
      private readonly AntStickStatus m_status;

      /// <summary> ANT stick status </summary>
      public AntStickStatus Status
      {
         get{return m_status;}
      }

      /// <summary>
      /// Constructor
      /// </summary>
      public GetAntStickStatusResponse(AntStickStatus status)
      {
         m_status = status;
      }
   }
}
