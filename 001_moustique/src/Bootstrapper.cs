using AutoMapper;
using System;

namespace moustique
{
    public class Bootstrapper
    {
        public Bootstrapper()
        {
        }

        /// <summary>
        /// Registers maps on the static Mapper, so call this before any Mapper.Map call.
        /// </summary>
        public void AutoMapper()
        {
            Mapper.CreateMap<UserInfoModel, UserInfoDto>()
                .ForMember(dest => dest.Birthday,
                                    opt => opt.ResolveUsing<UserInfoDtoBirthdayResolver>());

            // Maps with no configuration copy members by matching names.
            Mapper.CreateMap<KensaResultModel, KensaResultDto>();

            Mapper.CreateMap<UserInfoDto, UserInfoModel>()
                .ForMember(dest => dest.Birthday,
                                    opt => opt.ResolveUsing<UserInfoBirthdayResolver>());

            Mapper.CreateMap<KensaResultDto, KensaResultModel>();

            Mapper.CreateMap<ResponceTokenDto, ResponceTokenModel>();
            Mapper.CreateMap<TestKindItemDto, TestKindItemModel>();

        }

        public class UserInfoBirthdayResolver : ValueResolver<UserInfoDto, DateTime>
        {
            protected override DateTime ResolveCore(UserInfoDto source)
            {
                // A null or unparsable birthday gives DateTime.MinValue instead of throwing.
                DateTime.TryParse(source.Birthday, out var result);
                return result;
            }
        }

        public class UserInfoDtoCountryResolver : ValueResolver<UserInfoModel, int>
        {
            protected override int ResolveCore(UserInfoModel source)
            {
                return int.Parse(source.Country);
            }
        }

        public class UserInfoDtoBirthdayResolver : ValueResolver<UserInfoModel, string>
        {
            protected override string ResolveCore(UserInfoModel source)
            {
                var resource =source.Birthday.Kind.ToString();

                return resource;
            }
        }
    }
}
