/*
 * Carries the id, name and service id of a nearby endpoint as read-only strings. They are exposed
 * through get-only properties and cannot change once the struct is built.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
        private readonly string mEndpointId;

        private readonly string mName;

        private readonly string mServiceId;

        public string EndpointId
        {
            get
            {
                return this.mEndpointId;
            }
        }

        public string Name
        {
            get
            {
                return this.mName;
            }
        }

        public string ServiceId
        {
            get
            {
                return this.mServiceId;
            }
        }
    }
}
