/*
 * Exception type with a default constructor and a message-only constructor, and no members of its
 * own.
 */
using System;

namespace Dorleren.Omt.Service.Download.Util
{
   public class TokenException : Exception
   {
      public TokenException()
      {
         
      }

      public TokenException(string msg) : base(msg)
      {
         
      }
   }

}
