/*
 * Positional record message with one chart response, which gets value-based equality from the
 * record.
 */
using Networking.Omt.Dto.MarineChartService;

namespace Dorleren.Omt.Service.Subscription {
    public record ChartsFoundMessage(ChartsForCustomerResponse ChartsResponse) : IMessage;
}
